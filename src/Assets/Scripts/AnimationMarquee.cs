/*
 * Animates a chasing-light border of child images around a rectangle. Editor_Create lays the
 * children out along the four edges, fills statusData and binds one MarqueeItem per child. At
 * runtime Awake rebinds them and, while enabled, a coroutine rotates statusData and redraws. The
 * two arrays are matched by child index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationMarquee : MonoBehaviour
{
    public GameObject prefab_MarqueeItem;
    public Sprite status1;
    public Sprite status2;

    public int[] statusData;

    public int count = 100;

    private MarqueeItem[] marqueeItems;

    private Coroutine coroutine;

    private void Awake()
    {
        Setup();
    }

    private void OnEnable()
    {
        coroutine = StartCoroutine(StartAnimation());
    }

    private void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Each loop body does four identical shift-and-redraw steps, so the effect is one step every
    /// 0.1 seconds.
    /// </summary>
    IEnumerator StartAnimation()
    {
        WaitForSeconds shortWait = new WaitForSeconds(0.1f);

        while (true)
        {
            MoveMarquee();

            UpdateMarquee();

            yield return shortWait;

            MoveMarquee();

            UpdateMarquee();

            yield return shortWait;

            MoveMarquee();

            UpdateMarquee();

            yield return shortWait;

            MoveMarquee();

            UpdateMarquee();

            yield return shortWait;
        }
    }

    /// <summary>
    /// Builds a period-8 pattern of four 1s then four -1s, because helf counts up to 4 and back
    /// down to 0; e.g. eight children give 1,1,1,1,-1,-1,-1,-1.
    /// </summary>
    private void FillMarqueeData()
    {
        statusData = new int[transform.childCount];

        int helf = 0;
        int value = 1;

        for (int i = 0; i < statusData.Length; i++)
        {
            statusData[i] = value;

            helf += value;

            if (helf == 4)
            {
                value = -1;
            }

            if (helf == 0)
            {
                value = 1;
            }
        }
    }

    /// <summary>
    /// Rotates right by one, wrapping the last entry to the front, e.g. 1,1,-1 becomes -1,1,1;
    /// needs at least one entry.
    /// </summary>
    private void MoveMarquee()
    {
        int lastData = statusData[statusData.Length - 1];

        for (int i = statusData.Length - 1; i > 0; i--)
        {
            statusData[i] = statusData[i - 1];
        }

        // 持续放送
        statusData[0] = lastData;
    }

    private void UpdateMarquee()
    {
        // Indexes marqueeItems by statusData position, so statusData must not be longer than the
        // child count captured in Setup.
        for (int index = 0; index < statusData.Length; index++)
        {
            if (statusData[index] == 1)
            {
                marqueeItems[index].SetSprite(status1);
            }
            else
            {
                marqueeItems[index].SetSprite(status2);
            }
        }
    }

    public void Editor_Create()
    {
        GameObjectExtensions.destroyChildren(gameObject);

        RectTransform rt = transform as RectTransform;

        Rect originRect = rt.rect;

        Vector3 anchorPosition = -new Vector3(originRect.width / 2f, originRect.height / 2f, 0);

        int helf = count / 2;

        // Splits half of count between the sides in proportion to their lengths, truncating, then
        // recomputes count; e.g. count 100 on a 300x100 rect gives width 37, height 12, helf 49
        // and 98 items.
        int width = (int)(helf * (originRect.width / (originRect.width + originRect.height)));
        int height = (int)(helf * (originRect.height / (originRect.width + originRect.height)));

        helf = width + height;

        int total = helf * 2;

        count = total;


        float eachWidth = originRect.width / width;
        float eachHeight = originRect.height / height;

        // Items go clockwise from the lower-left corner: up the left side including both left
        // corners, along the top, down the right side including both right corners, then back
        // along the bottom.
        for (int i = 0; i < total; i++)
        {
            GameObject item = GameObject.Instantiate(prefab_MarqueeItem, transform);
            Transform tf = item.transform;

            // 左
            if (i <= height)
            {
                tf.localPosition = new Vector3(0, i * eachHeight) + anchorPosition;

                item.name = "0";
            }
            // 上
            else if (i < helf)
            {
                int index = i - height;

                tf.localPosition = new Vector3(index * eachWidth, originRect.height) + anchorPosition;

                item.name = "1";
            }
            // 右
            else if (i <= helf + height)
            {
                int temp = i - helf;
                int index = height - temp;
                tf.localPosition = new Vector3(originRect.width, index * eachHeight) + anchorPosition;

                item.name = "2";
            }
            // 下
            else
            {
                int temp = i - helf - height;
                int index = width - temp;
                tf.localPosition = new Vector3(index * eachWidth, 0) + anchorPosition;

                item.name = "3";
            }
        }

        FillMarqueeData();
        Setup();
        UpdateMarquee();
    }

    public void Setup()
    {
        marqueeItems = new MarqueeItem[transform.childCount];

        for (int i = 0; i < marqueeItems.Length; i++)
        {
            marqueeItems[i] = new MarqueeItem();
            marqueeItems[i].Setup(transform.GetChild(i).gameObject);
        }
    }
}
