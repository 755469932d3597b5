/*
 * Treats each child as a page and shows only the one that PageControl marks as current. Start
 * shows the initial page itself, because SetPageCount does not raise OnPageChange, and then
 * replaces that callback with SelectPage.
 */
using System;
using UnityEngine;

public class SimplePage : MonoBehaviour
{
    public PageControl pageControl;
    private Transform[] pages;

    private void Start()
    {
        pages = new Transform[base.transform.childCount];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = base.transform.GetChild(i);
        }
        SelectPage(pageControl.GetNowIndex());
        pageControl.SetPageCount(pages.Length);
        pageControl.OnPageChange = new Action<int>(SelectPage);
    }

    public void SelectPage(int p)
    {
        // An index that matches no child hides every page; the activeSelf checks skip redundant
        // SetActive calls.
        for (int i = 0; i < pages.Length; i++)
        {
            if (i == p)
            {
                if (!pages[i].gameObject.activeSelf)
                {
                    pages[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (pages[i].gameObject.activeSelf)
                {
                    pages[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
