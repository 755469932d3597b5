/*
 * Draws a long as a row of sprite images, one pooled child per character of its comma-grouped
 * form, and can count up to it over time. SetNumber stops any running count, then either redraws
 * at once or starts AnimationNumber, which feeds intermediate values through UpdateNumber into
 * UpdateUI. UpdateUI resizes the child set to the string length, assigns sprites and sizes, and
 * then lays the children out by alignment. Nothing is drawn until Start has cached the transform.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 1. 使用pool action切換數字(必須使用pool減少rendering)
/// 1.1 動態調整數字的位置，靜態數字的layout須調整
/// 2. ###,###,###
/// </summary>
public class ImageNmber : MonoBehaviour
{
    public Sprite point;
    [HideInInspector]
    public Action onAnimationComplete;
    [HideInInspector]
    public Action<long, string> onNumberUpdate;
    public ObjectPoolSimple poolSimple;
    public Sprite[] numberSprites = new Sprite[10];
    public long number;

    public float duration = 2;
    /// <summary>
    /// A multiplier on each sprite's native size; it applies only when both components are
    /// positive, so the default -1 keeps native size.
    /// </summary>
    public Vector2 imgSize = new Vector2(-1, -1);

    public SpriteAlignment alignment;
    string numberStr;
    Vector2 cache_totalSize = new Vector2();
    WaitForSeconds sleep = new WaitForSeconds(0.05f);

    Transform transformCache;
    void Start()
    {
        transformCache = transform;
        UpdateUI();
    }

    public void SetNumber(long number)
    {
        SetNumber(number, false);
    }
    void UpdateNumber(long number)
    {
        this.number = number;
        UpdateUI();
    }
    public void SetNumber(long number, bool anima)
    {
        StopAllCoroutines();
        this.number = number;
        if (anima)
        {
            StartCoroutine(AnimationNumber());
        }
        else
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Counts from zero, not from the shown value, sampling wall-clock time every 0.05 seconds, so
    /// Time.timeScale has no effect.
    /// </summary>
    IEnumerator AnimationNumber()
    {
        DateTime startTime = DateTime.Now;
        long endValue = number;
        int start = 0;
        while (true)
        {
            yield return sleep;
            TimeSpan span = DateTime.Now - startTime;
            if (span.TotalSeconds >= duration)
            {
                break;
            }
            // Example: endValue 1000 and duration 2 give 250 at 0.5 seconds; float interpolation
            // can round large values, so the exact endValue is set after the loop.
            long currentValue = (long)Mathf.Lerp(start, endValue, (float)(span.TotalSeconds / duration));
            UpdateNumber(currentValue);
        }
        UpdateNumber(endValue);
        if (onAnimationComplete != null)
        {
            onAnimationComplete();
        }
    }

    /// <summary>
    /// Sums the widths of earlier children plus half of this one to get its center, then shifts by
    /// alignment. Example: widths 20, 10, 20 (total 50) centered put child 1 at 20 + 5 - 25 = 0;
    /// alignments other than Center and RightCenter start at 0.
    /// </summary>
    float ComputeItemX(float totalWidth, int i)
    {
        float x = 0;
        for (int j = 0; j < i; j++)
        {
            x += (transform.GetChild(j) as RectTransform).GetSize().x;
        }

        x += (transform.GetChild(i) as RectTransform).GetSize().x * 0.5f;

        if (alignment == SpriteAlignment.Center)
        {
            x -= totalWidth * 0.5f;
        }
        else if (alignment == SpriteAlignment.RightCenter)
        {
            x -= totalWidth;
        }

        return x;
    }

    public void UpdateUI()
    {
        if (transformCache == null)
        {
            return;
        }
        // Invariant culture keeps the separator a comma, which Number2Sprite maps to point, so
        // 1234567 becomes "1,234,567".
        numberStr = number.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        if (onNumberUpdate != null)
        {
            onNumberUpdate(number, numberStr);
        }

        for (int i = transform.childCount; i < numberStr.Length; i++)
        {
            var go = poolSimple.New();
            go.transform.SetParent(transformCache);
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        while (transform.childCount > numberStr.Length)
        {
            // Surplus children are taken from the front; the loop ends only because Return
            // reparents them under the pool.
            poolSimple.Return(transform.GetChild(0).gameObject);
        }

        cache_totalSize.x = 0;
        cache_totalSize.y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var _rectTransform = transform.GetChild(i) as RectTransform;
            var _img = _rectTransform.GetComponent<UnityEngine.UI.Image>();
            _img.sprite = Number2Sprite(numberStr[i]);
            _img.SetNativeSize();

            var len = _rectTransform.GetSize();
            if (imgSize.x > 0 && imgSize.y > 0)
            {
                len.x *= imgSize.x;
                len.y *= imgSize.y;
                _rectTransform.SetSize(len);
            }
            cache_totalSize += len;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            child.localPosition = new Vector3(ComputeItemX(cache_totalSize.x, i), 0);
        }
    }

    Sprite Number2Sprite(char c)
    {
        switch (c)
        {
            case '0':
                return numberSprites[0];
            case '1':
                return numberSprites[1];
            case '2':
                return numberSprites[2];
            case '3':
                return numberSprites[3];
            case '4':
                return numberSprites[4];
            case '5':
                return numberSprites[5];
            case '6':
                return numberSprites[6];
            case '7':
                return numberSprites[7];
            case '8':
                return numberSprites[8];
            case '9':
                return numberSprites[9];
            case ',':
                return point;
        }
        // Any other character, such as the minus of a negative number, gets no sprite.
        return null;
    }
}
