/*
 * Plays the slot's screen effects: an outline rectangle coloured for free spins or wild respins,
 * and one wild column effect per reel. Column effects come from the child objects in Awake. The
 * Show methods copy the current callback into every column effect before showing, so callers must
 * assign onWildStreakColumnComplete or onWildFreeSpinColumnComplete first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeprechaupSlotEffect : MonoBehaviour
{
    public RectTransform reelsRt;
    public int xCount;
    public int yCount;

    public HollowRect hollowRectFX;

    [HideInInspector]
    public Action<int> onWildStreakColumnComplete;

    [HideInInspector]
    public Action<int> onWildFreeSpinColumnComplete;
    
    /// <summary>
    /// Five fixed slots that Awake fills one per child in order, so there must be at most five
    /// children and each needs a WildColumnEffect.
    /// </summary>
    private WildColumnEffect[] wildColumnFX = new WildColumnEffect[5];

    void Awake()
    {
        for(int i=0;i< transform.childCount;i++)
        {
            wildColumnFX[i] = transform.GetChild(i).GetComponent<WildColumnEffect>();
            wildColumnFX[i].index = i;
        }
    }

    void ShowHollowRect(bool show, Color color)
    {
        if (show)
        {
            hollowRectFX.Show(color);
        }
        else
        {
            hollowRectFX.Hide();
        }
    }

    public void ShowStartFreeSpinEffects(bool show = true)
    {
        ShowHollowRect(show, LeprechaunEffectConfig.Instance.leprechaunFreeSpinColor);
       
    }

    /// <summary>
    /// Cross-fades the outline from the free-spin colour to the wild colour, or back again when
    /// show is false.
    /// </summary>
    public void ShowStartWildFreeSpinEffects(bool show = true)
    {

        if(show)
        {
            hollowRectFX.Show(LeprechaunEffectConfig.Instance.leprechaunFreeSpinColor,
                LeprechaunEffectConfig.Instance.leprechaunWildFreeSpinColor, 1f);
        }
        else
        {
            hollowRectFX.Show(LeprechaunEffectConfig.Instance.leprechaunWildFreeSpinColor,
               LeprechaunEffectConfig.Instance.leprechaunFreeSpinColor, 1f);
        }
    }

    public void ShowWildFreeSpinEffect(List<int> columns)
    {
        // An empty list shows nothing and leaves earlier callbacks in place.
        if (columns.Count == 0) return;

        for (int i = 0; i < wildColumnFX.Length; i++)
        {
            wildColumnFX[i].onEffectComplete = onWildFreeSpinColumnComplete;
        }

        for (int i = 0; i < columns.Count; i++)
        {
            wildColumnFX[columns[i]].Show(true);
        }
    }

    public void HideWildFreeSpinEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            wildColumnFX[i].Show(false);
        }
    }

    

    /// <summary>
    /// x must be a valid column index from 0 to 4.
    /// </summary>
    public void ShowWildStreakEffect(int x)
    {
        for (int i = 0; i < wildColumnFX.Length; i++)
        {
            wildColumnFX[i].onEffectComplete = onWildStreakColumnComplete;
        }
        wildColumnFX[x].Show(true);
    }

    public void HideWildStreakEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            wildColumnFX[i].Show(false);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < wildColumnFX.Length; i++)
        {
            wildColumnFX[i].Show(false);
        }
    }
}
