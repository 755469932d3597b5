/*
 * Drives a border of lights around a UI rectangle that alternate between pink and yellow sprites.
 * CreateMarguee instantiates the lights around the rect in one loop order and then wraps every
 * child through SetupItems. Awake also calls SetupItems, so lights that already exist as children
 * work too. While the component is enabled, CycleMarquee swaps the two-colour pattern every
 * interval, so each light flips colour on each tick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarqueeRect : MonoBehaviour
{
    public GameObject marqueeItemTemplate;

    public Sprite off;
    public Sprite pink;
    public Sprite yellow;

    private MarqueeItem[] marqueeItems;
    private GameObject[] children;

    /// <summary>
    /// Built once in Awake from interval, so changing interval later does not change the cycle
    /// speed.
    /// </summary>
    private WaitForSeconds waitMarqueeSecond;

    public int xCount = 32;
    public int yCount = 16;

    public float interval = 0.6f;

    private void Awake()
    {
        waitMarqueeSecond = new WaitForSeconds(interval);
        SetupItems();
    }

    void OnEnable()
    {
        StartMarquee();
    }
    void OnDisable()
    {
        StopMarquee();
    }

    /// <summary>
    /// Each call starts another cycle; two running cycles would both swap sprites.
    /// </summary>
    public void StartMarquee()
    {
        StartCoroutine(CycleMarquee());
    }
    public void StopMarquee()
    {
        // Stops every coroutine on this component, not only the cycle.
        StopAllCoroutines();
    }

    public void StartWithPink()
    {
        // Children with an even index get pink and odd ones yellow; StartWithYellow uses the
        // opposite order.
        var sprites = new Sprite[] { pink, yellow };
        for (int i = 0; i < marqueeItems.Length; i++)
        {
            marqueeItems[i].SetSprite(sprites[i % 2]);
        }
    }
    public void StartWithYellow()
    {
        var sprites = new Sprite[] { yellow, pink };
        for (int i = 0; i < marqueeItems.Length; i++)
        {
            marqueeItems[i].SetSprite(sprites[i % 2]);
        }
    }

    public IEnumerator CycleMarquee()
    {
        // The first pattern appears after a 0.2 s delay.
        yield return new WaitForSeconds(0.2f);
        bool yellowStart = true;
        while (true)
        {
            if (yellowStart)
            {
                StartWithYellow();
            }
            else
            {
                StartWithPink();
            }
            yellowStart = !yellowStart;
            yield return waitMarqueeSecond;
        }
    }

    public void CreateMarguee()
    {
        if (marqueeItemTemplate == null)
            return;

        gameObject.destroyChildren();
        // With 32 and 16 this is 96 lights.
        var childrenTotalCount = xCount * 2 + yCount * 2;
        children = new GameObject[childrenTotalCount];

        var firstRow = new GameObject[xCount];
        var firstColumn = new GameObject[yCount];
        var secondRow = new GameObject[xCount];
        var secondColumn = new GameObject[yCount];

        var wRect = GetComponent<RectTransform>().rect;
        var wAll = wRect.width;
        var hAll = wRect.height;
        // The rows have xCount-1 gaps, so their end lights sit on the corners, e.g. width 620 with
        // 32 lights gives a spacing of 20. The columns use yCount+1 gaps, so their lights sit
        // strictly between the rows, e.g. height 340 with 16 lights gives 20.
        var itemIntervalWidth = wAll / (xCount - 1);
        var itemIntervalHeight = hAll / (yCount + 1);

        var wAllHalf = wAll / 2;
        var hAllHalf = hAll / 2;
        int counter = 0;

        // Bottom row, left to right.
        for (int i = 0; i < xCount; i++)
        {
            firstRow[i] = Instantiate(marqueeItemTemplate, transform);
            children[counter] = firstRow[i];
            counter++;
            var rt = firstRow[i].transform as RectTransform;
            rt.localPosition = new Vector3(-wAllHalf + i * itemIntervalWidth, -hAllHalf);
        }

        // Right column, bottom to top.
        for (int i = 0; i < yCount; i++)
        {
            firstColumn[i] = Instantiate(marqueeItemTemplate, transform);
            children[counter] = firstColumn[i];
            counter++;
            var rt = firstColumn[i].transform as RectTransform;
            rt.localPosition = new Vector3(wAllHalf, -hAllHalf + itemIntervalHeight + i * itemIntervalHeight);
        }

        // Reverse order so the sibling order keeps going around the loop: the top row runs right
        // to left.
        for (int i = xCount - 1; i >= 0; i--)
        {
            secondRow[i] = Instantiate(marqueeItemTemplate, transform);
            children[counter] = secondRow[i];
            counter++;
            var rt = secondRow[i].transform as RectTransform;
            rt.localPosition = new Vector3(-wAllHalf + i * itemIntervalWidth, hAllHalf);
        }

        // Left column, top to bottom, which closes the loop.
        for (int i = yCount - 1; i >= 0; i--)
        {
            secondColumn[i] = Instantiate(marqueeItemTemplate, transform);
            children[counter] = secondColumn[i];
            counter++;
            var rt = secondColumn[i].transform as RectTransform;
            rt.localPosition = new Vector3(-wAllHalf, -hAllHalf + itemIntervalHeight + i * itemIntervalHeight);
        }

        SetupItems();
    }

    public void SetupItems()
    {
        // One wrapper per child in sibling order, so the alternating pattern follows the order of
        // creation around the border.
        marqueeItems = new MarqueeItem[transform.childCount];
        for (int i = 0; i < marqueeItems.Length; i++)
        {
            marqueeItems[i] = new MarqueeItem();
            marqueeItems[i].Setup(transform.GetChild(i).gameObject);
        }
    }
}
