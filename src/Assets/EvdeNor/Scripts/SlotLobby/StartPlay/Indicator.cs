using UnityEngine;

/// <summary>
/// The page dots under the lobby's slot list: one a page of the list; choosing a page moves the list to it.
/// </summary>
public class Indicator : PageControl
{
    public SelectSlotPanel panel;

    public void Setup()
    {
        SetPageCount(panel.pageCount);
        OnPageChange = page => panel.SetTranslateX(-page * (panel.transform.parent.parent as RectTransform).rect.width);
    }
}
