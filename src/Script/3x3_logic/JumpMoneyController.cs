/*
 * Counts a Text from one amount to another on a coroutine of this singleton.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 让Text上的钱数从from跳到to
public class JumpMoneyController : MonoSingletion<JumpMoneyController>
{
    /// <summary>
    /// 分steps步从from跳到to, 每步间隔interval秒
    /// </summary>
    public void JumperMoneyForText(int from, int to, Text text, int steps, float interval)
    {
        StartCoroutine(jumpMoney(from, to, text, steps, interval));
    }

    IEnumerator jumpMoney(int from, int to, Text text, int steps, float interval)
    {
        for (int step = 1; step < steps; step++)
        {
            // Computed in long so the product can't overflow; e.g. 0 to 400 in 4 steps shows 100,
            // 200, 300, each after a wait of interval seconds, then 400 after the loop.
            text.text = (from + (long)(to - from) * step / steps).ToString("N0");
            yield return new WaitForSeconds(interval);
        }
        text.text = to.ToString("N0");
    }
}
