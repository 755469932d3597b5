/*
 * GameObject helpers: toggling the active state without redundant calls, destroying children, and
 * cloning under the prefab's own name.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SafeSetActive(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void destroyChildren(this GameObject go)
    {
        foreach (Transform child in go.transform)
        {
            // Destroy runs at the end of the frame, so the children still count until then.
            Object.Destroy(child.gameObject);
        }
    }

    public static GameObject InstantiateUsePrefabName(this GameObject prefab, Transform parent)
    {
        GameObject go = Object.Instantiate(prefab, parent);
        go.name = prefab.name;
        return go;
    }
}
