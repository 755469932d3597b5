/*
 * Keeps a list of tips for one Text. TurnShow cycles through them every two seconds on a coroutine
 * of monoCtx; NotTurnShow stops the cycle and shows one fixed tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tip under the reels: while idle it turns through its tips, while spinning it holds one.
/// </summary>
public class ReelBottomTurnTip
{
    public Text text;
    public MonoBehaviour monoCtx;

    private List<string> tips = new List<string>();
    private Coroutine turning;
    private WaitForSeconds interval = new WaitForSeconds(2f);

    public void SetTip(int index, string tip)
    {
        // Setting a tip past the end pads the gaps with empty strings; e.g. SetTip(2, x) on an
        // empty list gives three entries.
        while (tips.Count <= index)
        {
            tips.Add(string.Empty);
        }
        tips[index] = tip;
    }

    public string GetTip(int index)
    {
        return tips[index];
    }

    public void TurnShow()
    {
        StopTurn();
        turning = monoCtx.StartCoroutine(Turn());
    }

    public void NotTurnShow(string tip)
    {
        StopTurn();
        text.text = tip;
    }

    void StopTurn()
    {
        if (turning != null)
        {
            monoCtx.StopCoroutine(turning);
            turning = null;
        }
    }

    IEnumerator Turn()
    {
        // Loops until StopTurn, and the index wraps; e.g. with 3 tips it goes 0, 1, 2, 0.
        for (int i = 0; ; i = (i + 1) % tips.Count)
        {
            text.text = tips[i];
            yield return interval;
        }
    }
}
