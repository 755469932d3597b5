using System;

/// <summary>
/// A dialog that scales in when shown and out when hidden, and tells onHide once it is hidden.
/// </summary>
public class ShowHideView : GameMenuScaleInOut
{
    public Action onHide;

    void Awake()
    {
        hideCallback = OnHidden;
    }

    public void Show()
    {
        Show(OnHidden);
    }

    public void Hide()
    {
        Hide(OnHidden);
    }

    public void HideDelay(float delay)
    {
        Invoke("Hide", delay);
    }

    void OnHidden()
    {
        if (onHide != null)
        {
            onHide();
        }
    }
}
