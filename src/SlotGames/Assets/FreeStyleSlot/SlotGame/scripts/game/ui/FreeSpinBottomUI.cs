using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottom bar of the free spins: their multiplier, which free spin this is and how many remain after it.
/// </summary>
public class FreeSpinBottomUI : MonoBehaviour
{
    public Text multipiler;
    public Text count;
    public Text remain;

    public void UpdateMultipiler(int multipiler)
    {
        this.multipiler.text = "x" + multipiler;
    }

    public void UpdateRamainAndCount(int completed, int remain)
    {
        count.text = completed.ToString();
        this.remain.text = remain.ToString();
    }
}
