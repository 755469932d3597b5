/*
 * Draws a row of numbered page labels between a previous button (the first child) and a next
 * button (the last child), highlights the current page and reports page changes through
 * OnPageChange. SetPageCount and SetNowIndex both end in UpdateUI, which grows or shrinks the
 * label children to match the page count and recolours them. Start wires the arrow and label
 * buttons, using the second child as the label template when none is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PageControl : MonoBehaviour
{
    public GameObject pageNumberPrefab;
    public Color normalC = new Color(0.4862745f, 0.7490196f, 0.7490196f, 1f);
    public Color nowC = new Color(1f, 0.8627451f, 0.2f, 1f);
    public Button previous;
    public Button next;
    public Action<int> OnPageChange;
    [SerializeField]
    private int pageCount = 1;
    [SerializeField]
    private int nowIndex;
    private Text[] pageNumbers;

    public int GetNowIndex()
    {
        return this.nowIndex;
    }

    public void SetNowIndex(int value)
    {
        // Indexes wrap: with three pages, stepping past 2 gives 0 and stepping before 0 gives 2,
        // and the listener receives the wrapped index.
        this.nowIndex = value;
        if (this.nowIndex < 0)
        {
            this.nowIndex = this.pageCount - 1;
        }
        if (this.nowIndex >= this.pageCount)
        {
            this.nowIndex = 0;
        }
        this.UpdateUI();
        if (this.OnPageChange != null)
        {
            this.OnPageChange(this.nowIndex);
        }
    }

    public int GetPageCount()
    {
        return this.pageCount;
    }

    public void SetPageCount(int value)
    {
        this.pageCount = value;
        this.UpdateUI();
    }

    private void Start()
    {
        this.previous = base.transform.GetChild(0).gameObject.GetComponent<Button>();
        this.next = base.transform.GetChild(base.transform.childCount - 1).GetComponent<Button>();
        this.previous.onClick.AddListener(delegate
        {
            GameContext.slotAudios.Play_btn_in_paytable_click();
            this.SetNowIndex(this.nowIndex - 1);
        });
        this.next.onClick.AddListener(delegate
        {
            GameContext.slotAudios.Play_btn_in_paytable_click();
            this.SetNowIndex(this.nowIndex + 1);
        });
        if (this.pageNumberPrefab == null && base.transform.childCount > 2)
        {
            this.pageNumberPrefab = base.transform.GetChild(1).gameObject;
        }
        this.UpdateUI();
        // The label child at position i selects page i - 1; ci is a per-iteration copy, so every
        // listener keeps its own index.
        for (int i = 1; i < base.transform.childCount - 1; i++)
        {
            int ci = i;
            base.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(delegate
            {
                GameContext.slotAudios.Play_btn_in_paytable_click();
                this.SetNowIndex(ci - 1);
            });
        }
    }

    /// <summary>
    /// The label count excludes the two arrow children.
    /// </summary>
    private int NumberCount => base.transform.childCount - 2;
    private void SyncNumberObjects()
    {
        int numberCount = this.NumberCount;
        if (numberCount < pageCount)
        {
            for (int i = 0; i < this.pageCount - numberCount; i++)
            {
                UnityEngine.Object.Instantiate(this.pageNumberPrefab, base.transform);
            }
            // New labels are appended after next, so next is moved back to the end; next can still
            // be null when this runs before Start.
            if (this.next != null)
            {
                this.next.gameObject.transform.SetAsLastSibling();
            }
            SetupText();
        }
        if (numberCount > pageCount)
        {
            GameObject[] array = new GameObject[numberCount - this.pageCount];
            for (int j = 1; j < array.Length + 1; j++)
            {
                // Extra labels sit at indices pageCount + 1 to numberCount; with 5 labels and 3
                // pages, children 4 and 5 are removed.
                array[j - 1] = base.transform.GetChild(this.pageCount + j).gameObject;
            }
            for (int k = 0; k < array.Length; k++)
            {
                // Immediate destruction updates childCount at once, which SetupText relies on.
                UnityEngine.Object.DestroyImmediate(array[k]);
            }
            SetupText();
        }
        if (pageNumbers == null)
        {
            SetupText();
        }
    }

    private void SetupText()
    {
        int num = base.transform.childCount - 2;
        pageNumbers = new Text[num];
        // Child i is labelled i, so the labels read 1 to num.
        for (int i = 1; i < 1 + num; i++)
        {
            pageNumbers[i - 1] = base.transform.GetChild(i).gameObject.GetComponent<Text>();
            pageNumbers[i - 1].text = i.ToString();
        }
    }

    public void UpdateUI()
    {
        // With no pages or no label template, the whole control is hidden.
        if (pageCount <= 0 || pageNumberPrefab == null)
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            if (!base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(true);
            }
            SyncNumberObjects();
            for (int i = 0; i < this.pageNumbers.Length; i++)
            {
                if (i == nowIndex)
                {
                    pageNumbers[i].color = nowC;
                }
                else
                {
                    pageNumbers[i].color = normalC;
                }
            }
        }
    }
}
