using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tip that shows a win that is not a huge one, for as long as the win is shown.
/// </summary>
public class WinNormal : EasyMonoBehaviour
{
    public GameObject tip;
    public Text winText;

    private Coroutine hiding;

    public void Show(long win, float duration)
    {
        winText.text = win.ToString("N0");
        tip.SetActive(true);
        SafeStopCoroutine(hiding);
        hiding = DelayInvoke(duration, () => tip.SetActive(false));
    }
}
