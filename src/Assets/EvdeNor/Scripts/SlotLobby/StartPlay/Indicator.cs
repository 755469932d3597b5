/// <summary>
/// The page dots under the lobby's slot list: one a page of the list.
/// </summary>
public class Indicator : PageControl
{
    public SelectSlotPanel panel;

    public void Setup()
    {
        SetPageCount(panel.pageCount);
    }
}
