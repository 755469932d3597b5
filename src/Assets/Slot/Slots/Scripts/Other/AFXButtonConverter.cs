/*
 * Calls Editor_Convert whenever the component is enabled, including in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AFXButtonConverter : MonoBehaviour
{
    void OnEnable()
    {
        Editor_Convert();
    }

    public void Editor_Convert()
    {
    }
}
