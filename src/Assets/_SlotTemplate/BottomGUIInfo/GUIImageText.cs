/*
 * Shows an integer with one image per digit, centred on this object, reusing digit images and
 * hiding unused ones. ShowNumber sets the number at once; ShowNumberWithAnimation steps toward it
 * on a coroutine, starting from zero or from the number last shown. Both stop any running count
 * first, so only one runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 用数字图片显示一个整数, 数字以本物体为中心横向排开
public class GUIImageText : MonoBehaviour
{
    // 0-9的数字图片
    public Sprite[] numberSprites = new Sprite[10];
    public float digitWidth = 30f;

    private List<Image> digitImages = new List<Image>();
    private int currentNumber;

    public void ShowNumber(int number)
    {
        StopAllCoroutines();
        setDigits(number);
    }

    /// <summary>
    /// 数字分steps步跳到number, 每步停framesPerStep帧, 跳完后调用completion
    /// </summary>
    public void ShowNumberWithAnimation(int number, Action completion, bool fromZero, int steps, int framesPerStep)
    {
        StopAllCoroutines();
        int startNumber = fromZero ? 0 : currentNumber;
        StartCoroutine(jumpToNumber(startNumber, number, completion, steps, framesPerStep));
    }

    IEnumerator jumpToNumber(int startNumber, int number, Action completion, int steps, int framesPerStep)
    {
        for (int step = 1; step < steps; step++)
        {
            // The step is computed in long so the product can't overflow; e.g. 0 to 100 in 4 steps
            // shows 25, 50, 75, then 100 after the loop. With steps of 1 or less, only the final
            // number is set.
            setDigits(startNumber + (int)((long)(number - startNumber) * step / steps));
            for (int frame = 0; frame < framesPerStep; frame++)
            {
                yield return null;
            }
        }
        setDigits(number);
        if (completion != null)
        {
            completion();
        }
    }

    void setDigits(int number)
    {
        currentNumber = number;
        string numberStr = number.ToString();
        // Images are only ever added, never removed; extra ones are hidden below.
        while (digitImages.Count < numberStr.Length)
        {
            GameObject digit = new GameObject("digit" + digitImages.Count, typeof(RectTransform));
            digit.transform.SetParent(transform, false);
            digitImages.Add(digit.AddComponent<Image>());
        }

        // Centres the row: 3 digits of width 30 sit at -30, 0 and 30.
        float startX = -(numberStr.Length - 1) * digitWidth / 2f;
        for (int i = 0; i < digitImages.Count; i++)
        {
            Image digitImage = digitImages[i];
            if (i < numberStr.Length)
            {
                digitImage.gameObject.SetActive(true);
                digitImage.sprite = numberSprites[numberStr[i] - '0'];
                digitImage.rectTransform.anchoredPosition = new Vector2(startX + i * digitWidth, 0);
            }
            else
            {
                digitImage.gameObject.SetActive(false);
            }
        }
    }
}
