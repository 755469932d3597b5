/*
 * Shows onBtn when on and offBtn when off, and reports changes through onValueChanged;
 * ExecuteInEditMode makes Start refresh the view in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class GameToggle : MonoBehaviour
{
    [SerializeField]
    private bool m_IsOn;
    public GameObject onBtn;
    public GameObject offBtn;

    public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();


    void Start()
    {
        UpdateView();
    }

    public void HandelToggleBtn(bool on)
    {
        Set(on,true);
    }

    /// <summary>
    /// Passing false for sendEvent updates state and view without raising onValueChanged.
    /// </summary>
    public void Set(bool on, bool sendEvent)
    {
        m_IsOn = on;
        UpdateView();
        if (sendEvent)
        {
            onValueChanged.Invoke(m_IsOn);
        }
    }

    public void UpdateView()
    {
        // Either object may be left unassigned.
        if(null != onBtn)
        {
            onBtn.SetActive(m_IsOn);
        }
        
        if(null != offBtn)
        {
            offBtn.SetActive(!m_IsOn);
        }
    }
}
