/*
 * Runs the pick-a-spot treasure bonus. Show must be called right after instantiation to set the
 * bet and bonus settings, because Start uses them to deal the rewards. Awake gives every child of
 * treasureMap a PirateTreasureButton. Start randomly makes candidate_multiplier_number of them
 * multiplier spots and the rest coin spots, then starts the intro tips. Each pick feeds
 * OnTreasureSelect, which shows the coin sum times the product of multipliers. When
 * select_item_number spots have been picked, ShowResult reveals the rest, shows the result menu,
 * hides the view and reports the total through onResult.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using EvdeNor.SlotConfig;

public class PirateTreasure : MonoBehaviour
{
    public GameObject treasureMap;
    public Sprite multiBg, coinsBg;

    public GameMenuScaleInOut tipStart, tipGetWay,resultMenu;
    public Text totalBottom, totalResult;

    /// <summary>
    /// 选择金币动画
    /// </summary>
    public Text animaSelectCoin;
    /// <summary>
    /// 选择倍数动画
    /// </summary>
    public Text animaSelectOdds;
    /// <summary>
    /// Start and end positions of the floating pick text. Each end keeps the start's x and y and
    /// only moves z to -20.
    /// </summary>
    Vector3 coinsStart, coinsEnd;
    Vector3 oddsStart, oddsEnd;


    public Image mapLine;

    public Text title;

    [HideInInspector]
    public Action<long> onResult;

    /// <summary>
    /// Both fields are set by Show and must be in place before Start runs.
    /// </summary>
    long bet;
    PirateTreasureBonus treasureBonus;
    PirateTreasureButton[] treasureButtons;
    List<long> selectedCoinsRewards = new List<long>();
    List<float> selectedOddsRewards = new List<float>();

    /// <summary>
    /// Button index i matches child order. Start uses the same index to choose multiplier spots.
    /// </summary>
    void Awake()
    {
       int count= treasureMap.transform.childCount;
        treasureButtons = new PirateTreasureButton[count];
        for (int i = 0; i < treasureButtons.Length; i++)
        {
            Transform trans = treasureMap.transform.GetChild(i);
             treasureButtons[i] = trans.gameObject.AddComponent<PirateTreasureButton>();
            treasureButtons[i].pirateTreasure = this;
        }

        coinsStart = animaSelectCoin.gameObject.transform.localPosition;
        coinsEnd = new Vector3(coinsStart.x, coinsStart.y, -20f);

        oddsStart = animaSelectOdds.gameObject.transform.localPosition;
        oddsEnd = new Vector3(oddsStart.x, oddsStart.y, -20f);
    }
    void PopTreasures()
    {
        for (int i = 0; i < treasureButtons.Length; i++)
        {
            treasureButtons[i].PopWithAnima();
        }
    }

    /// <summary>
    /// Shows how many picks remain; for example, 3 allowed with 1 picked shows "pick 2 more spots".
    /// The title is hidden once all picks are used.
    /// </summary>
    void UpdateTitle()
    {
        int curSelected = selectedCoinsRewards.Count + selectedOddsRewards.Count;
        if (curSelected == treasureBonus.select_item_number)
        {
            title.gameObject.SetActive(false);
        }
        else
        {
            title.text = string.Format("pick <size=65>{0}</size> more spots", this.treasureBonus.select_item_number - curSelected);
        }
    }
    /// <summary>
    /// The array is pre-filled with -1 because a default of 0 would make NotRepeatRandom treat
    /// index 0 as already taken. Indexes are drawn from 0 up to, but not including, the multiplier
    /// count plus the coin count. For example, 3 multipliers and 9 coins give 3 distinct indexes in
    /// 0..11. The array is sorted because BinarySearch requires sorted input.
    /// </summary>
    void Start()
    {
        int[] multiArray = new int[treasureBonus.candidate_multiplier_number];
        VeldaTix.Happy.EasyArrays.Fill(multiArray, -1);
        int rangEnd = multiArray.Length + this.treasureBonus.candidate_coin_number;
        for (int i = 0; i < multiArray.Length; i++)
        {
            multiArray[i] = NotRepeatRandom(multiArray, 0, rangEnd);
        }
        Array.Sort(multiArray);

        for (int i = 0; i < treasureButtons.Length; i++)
        {
            var tb = treasureButtons[i];
            if (Array.BinarySearch(multiArray, i) >= 0)
            {
                tb.SetSprite(multiBg);
                var multiReward = this.treasureBonus.candidate_multipliers;
                var selectedReward = multiReward[UnityEngine.Random.Range(0,multiReward.Length)];
                tb.SetupReward(selectedReward);
            }
            else
            {
                tb.SetSprite(coinsBg);
                // The coin reward is the bet times a random value between CoinRangMin and
                // CoinRangMax, truncated to a long.
                var coinsReward = (long)(bet * UnityEngine.Random.Range(this.treasureBonus.CoinRangMin, treasureBonus.CoinRangMax));
                tb.SetupReward(coinsReward);
            }
        }

        UpdateTitle();

        // Waits 0.2 s, then starts the tip sequence.
        Invoke("StartFindTreasure",0.2f);
    }

    /// <summary>
    /// Picks after the limit are ignored. A spot counts as coins only when coinsReward &gt; 0;
    /// otherwise its multiplier is used. Coins are summed and multipliers multiplied from 1. For
    /// example, picks of 1000, 2000 and x2 give 3000 x 2 = 6000. With no multiplier picked the
    /// total is the coin sum; with no coins it is 0.
    /// </summary>
    public void OnTreasureSelect(PirateTreasureButton treasureButton)
    {
        if (selectedCoinsRewards.Count + selectedOddsRewards.Count == treasureBonus.select_item_number)
        {
            return;
        }
        if (treasureButton.coinsReward > 0)
        {
            selectedCoinsRewards.Add(treasureButton.coinsReward);
            ShowSelectForTotalAnima(animaSelectCoin, "+" + treasureButton.coinsReward.ToString("N0"), coinsStart, coinsEnd);

        }
        else
        {
            selectedOddsRewards.Add(treasureButton.oddsReward);
            ShowSelectForTotalAnima(animaSelectOdds, "x" + treasureButton.oddsReward, oddsStart, oddsEnd);
        }
        long sumCoins = 0;
        float sumOdds = 1;

        for (int i = 0; i < selectedCoinsRewards.Count; i++)
        {
            sumCoins += selectedCoinsRewards[i];
        }
        for (int i = 0; i < selectedOddsRewards.Count; i++)
        {
            sumOdds *= selectedOddsRewards[i];
        }

        var result = (long)(sumCoins * sumOdds);
        var resultString = result.ToString("N0");
        totalResult.text = resultString;
        totalBottom.text = sumCoins + " x " + sumOdds;

        UpdateTitle();
        int selectCount = selectedCoinsRewards.Count + selectedOddsRewards.Count;
        if (selectCount == treasureBonus.select_item_number)
        {
            StartCoroutine(ShowResult(result));

        }
    }

   /// <summary>
   /// Waits 1 s, then reveals every spot not yet picked. After 2 more seconds it pulses the total
   /// from 0.8 to 1.2 to 1.0 after a 1 s delay. When the result menu finishes, the view is hidden,
   /// and onResult fires only after the hide completes.
   /// </summary>
   IEnumerator ShowResult(long result)
    {
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < treasureButtons.Length; i++)
        {
            if (!treasureButtons[i].IsSelected)
            {
                treasureButtons[i].ShowReward();
            }
        }

        yield return new WaitForSeconds(2.0f);
        totalResult.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        Sequence seq = DOTween.Sequence();

        seq.Append(
            totalResult.gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f)
            ).Append(
             totalResult.gameObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f)
         ).SetDelay(1.0f);

        resultMenu.Show(() =>
          {
              var showHide = this.GetComponent<ShowHideView>();
              showHide.onHide = () =>
              {
                  if (onResult != null)
                  {
                      onResult(result);
                  }
              };
              showHide.Hide();
          }, true, 3.0f);
    }
    /// <summary>
    /// DOKill(true) completes any running tweens on the text, so a quick second pick restarts the
    /// effect. Scale, position and alpha are reset before the shrink, move and fade, and the text
    /// is deactivated when the fade ends.
    /// </summary>
    private void ShowSelectForTotalAnima(Text text, string content, Vector3 startPosition, Vector3 targetPosition)
    {
        text.DOKill(true);
        text.gameObject.transform.DOKill(true);
        text.gameObject.SafeSetActive(true);

        text.text = content;
        text.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        text.gameObject.transform.localPosition = startPosition;
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
        text.gameObject.transform.DOScale(new Vector3(0.3f, 0.3f), 1f);
        text.gameObject.transform.DOLocalMove(targetPosition, 0.5f);
        text.DOFade(0.0f, 0.8f).OnComplete(
            () =>
            {
                text.gameObject.SafeSetActive(false);
            });
    }

    bool IsInArray(int v, int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (v == array[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws again until the value is not in the array. The upper bound is exclusive for integer
    /// Random.Range, so the range must hold enough unused values.
    /// </summary>
    int NotRepeatRandom(int[] array, int start, int end)
    {
        int result = UnityEngine.Random.Range(start, end);
        while (IsInArray(result, array))
        {
            result = UnityEngine.Random.Range(start, end);
        }
        return result;
    }

    /// <summary>
    /// Only stores the values; the board is dealt later in Start.
    /// </summary>
    public void Show(long bet, PirateTreasureBonus treasureBonus)
    {
        this.bet = bet;
        this.treasureBonus = treasureBonus;
    }
    /// <summary>
    /// Chains the tips: tipStart's callback shows tipGetWay, and that callback fills the map line
    /// over 1 s and pops the spots.
    /// </summary>
    void StartFindTreasure()
    {
        tipStart.Show(() =>
          {
              tipGetWay.Show(() =>
              {
                  mapLine.DOFillAmount(1.0f, 1.0f);

                  PopTreasures();
              }, true, 1.5f);
          }, true, 1.5f);
    }

    public void HideTipNow()
    {
        tipStart.HideNow();
    }

    public void HideTip1Now()
    {
        tipGetWay.HideNow();
    }

    public void HideResultNow()
    {
        resultMenu.HideNow();
    }
}
