/*
 * Creates and destroys one bottom-bar prefab from the Leprechaun slot bundle under the given
 * parent, either the wild streak or the wild respin one. Both Show methods share the single uiObj
 * slot, so a Show while any bar is up does nothing. Either Hide method destroys whichever bar is
 * shown.
 */
using UnityEngine;
using EvdeNor;

public class LeprechaunWildFeatureUI
{
    private Transform parent;
    private GameObject uiObj;

    public LeprechaunWildFeatureUI(Transform parent)
    {
        this.parent = parent;
    }

    public void ShowBottomWildStreak()
    {
        if (null != uiObj)
        {
            return;
        }
        var prefabPath = "Assets/_Slots/Leprechaun/Prefab/WildStreakUI.prefab";
        uiObj = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(SlotsGameType.Leprechaun), parent, prefabPath);
    }

    public void HideBottomWildStreak()
    {
        if (uiObj != null)
        {
            GameObject.Destroy(uiObj);
            uiObj = null;
        }
    }

    public void ShowBottomWildRespin()
    {
        if (null != uiObj)
        {
            return;
        }
        var prefabPath = "Assets/_Slots/Leprechaun/Prefab/WildReSpinUI.prefab";
        uiObj = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(SlotsGameType.Leprechaun), parent, prefabPath);
    }

    public void HideBottomWildReSpin()
    {
        if (uiObj != null)
        {
            GameObject.Destroy(uiObj);
            uiObj = null;
        }
    } 
}
