/*
 * Shrinks a Text's font as its string grows. While enabled, a coroutine checks every wait seconds.
 * Only when the length has changed does it apply maxSize minus oneLengthMinus for each character
 * beyond startMinusLength.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NumberFontSize : MonoBehaviour
{
    public Text fontText;
    public int maxSize = -1;
    public int oneLengthMinus = 1;
    public int startMinusLength = 10;
    public float wait = 0.3f;

    private int lastTextLength = -1;

    private Coroutine checkCorountine;

    void OnEnable()
    {
        if(maxSize == -1) {
            // Captures the starting size once.
            maxSize = fontText.fontSize;
        }
        checkCorountine = StartCoroutine(CheckSize());
    }

    void OnDisable()
    {
        StopCoroutine(checkCorountine);
    }

    IEnumerator CheckSize()
    {
        while (true)
        {
            UpdateSize();

            yield return new WaitForSeconds(wait);
        }
    }

    public void UpdateSize()
    {
        int latestLength = fontText.text.Length;

        if(lastTextLength == latestLength) {
            return;
        }

        lastTextLength = fontText.text.Length;

        int num = lastTextLength - startMinusLength;

        if(num <= 0) {
            fontText.fontSize = maxSize;
            return;
        }

        // E.g. maxSize 40, step 1, start 10 and 13 characters give 37; there is no lower bound.
        fontText.fontSize = maxSize - oneLengthMinus * num;
    }

}
