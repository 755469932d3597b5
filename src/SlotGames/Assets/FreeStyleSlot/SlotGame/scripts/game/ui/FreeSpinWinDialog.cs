/*
 * Shows a free-spin result with the coins won and the spin count, then closes itself through its
 * ShowHideView, either from the collect button or after a ten-second countdown. Show only stores
 * its arguments, so it must run before Start, which pushes them into the number displays and swaps
 * in the consolation title when zero coins were won. Collect reports the final amount and runs the
 * stored collect action once the view has hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinWinDialog : MonoBehaviour
{
    public Sprite nextTimeBetter;
    public ImageNmber winCoinsNumber;
    public ImageNmber freeCountNumber;
    public Text leftSecondsText;

    public Action<long, string> onWinUpdate;

    private Action collectAction;
    private int leftSeconds = 0;
    private ShowHideView menu;
    private long coins;
    private int freespinCount;
    private Coroutine countCloseCoroutine;
    private WaitForSeconds wait1Seconds = new WaitForSeconds(1F);

    void Start()
    {
        menu = GetComponent<ShowHideView>();
        winCoinsNumber.onNumberUpdate = onWinUpdate;
        winCoinsNumber.SetNumber(coins, true);
        freeCountNumber.SetNumber(freespinCount);
        if (coins == 0)
        {
            var title = transform.Find("TopTitle").GetComponent<Image>();
            title.sprite = nextTimeBetter;
            title.SetNativeSize();
        }

        countCloseCoroutine = StartCoroutine(CountClose());
    }

    public void Show(long coins, int freespinCount, Action collectAction, Action<long, string> onWinUpdate = null)
    {
        this.collectAction = collectAction;
        this.coins = coins;
        this.freespinCount = freespinCount;
        // A null argument keeps whatever callback the field already holds.
        if (onWinUpdate != null)
        {
            this.onWinUpdate = onWinUpdate;
        }
    }

    IEnumerator CountClose()
    {
        leftSeconds = 10;
        // Displays 10 down to 1, one second each, then collects; the cached wait avoids allocating
        // a new object on each tick.
        while (leftSeconds > 0)
        {
            leftSecondsText.text = leftSeconds.ToString();
            leftSeconds--;
            yield return wait1Seconds;
        }
        Collect();
    }

    public void HandleCollectButton()
    {
        StopCoroutine(countCloseCoroutine);
        Collect();
    }

    public void Collect()
    {
        if (onWinUpdate != null)
        {
            onWinUpdate(coins, coins.ToString("N0"));
        }
        menu.onHide = collectAction;
        menu.Hide();
    }
}
