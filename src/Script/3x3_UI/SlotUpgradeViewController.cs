/*
 * Shows the level-up popup and grants its reward. Pop instantiates the prefab under Canvas, sets
 * autoComfirm (true schedules Comfirm after 5 seconds) and fills the level, bonus, max-bet and
 * mega-bonus texts. Comfirm works at most once per popup: it adds the level-up bonus to the
 * player's money, launches 13 coins that fly toward the top-left, and plays the close animation.
 * When the close tween ends, the popup's parent is destroyed and the one-shot static
 * UpgradeViewWillDisappear callback fires.
 */
using System;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;


public class SlotUpgradeViewController : MonoBehaviour {

    public CollectRewardCoinsParent CollectCoins;

    public Text newLevelText;
    public Text benefitCoinsText;
    public Text maxBetText;
    public Text megaBonusText;
    

    /// <summary>
    /// Static and cleared after it fires, so a listener must be assigned again before each popup.
    /// </summary>
    public static Action UpgradeViewWillDisappear;

    bool _autoComfirm = false;

    public bool autoComfirm
    {
        get { return _autoComfirm; }
        set
        {
            _autoComfirm = value;
            // Setting false schedules nothing, but it does not cancel an Invoke already scheduled.
            if (value) Invoke("Comfirm", 5f);
        }
    }

    public static void Pop(bool autoComfirm)
    {
        GameObject slotUpgrade = ResourcesEx.Load<GameObject>("fire_cannon/Prefabs/LevelUpBg33");
        
        GameObject newSlotUpgrade = Instantiate(slotUpgrade);
        // The controller sits on a child; its parent is the instantiated root, which holds the
        // shadow Image that hide fades and later destroys.
        SlotUpgradeViewController vc = newSlotUpgrade.GetComponentInChildren<SlotUpgradeViewController>();
        var canvas = GameObject.Find("Canvas");
        newSlotUpgrade.transform.SetParent(canvas.transform, false);

        newSlotUpgrade.transform.localScale = Vector3.one;
        newSlotUpgrade.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        vc.autoComfirm = autoComfirm;
        vc.setupUI();
    }

    #region comfirm method
    bool didComfirm = false;
    public void Comfirm()
    {
        // A button press and the 5-second auto-confirm can both arrive; only the first one grants
        // the coins.
        if (didComfirm) { return; }
        didComfirm = true;
        ComfirmUpgradeEvent();
        GenerateFilpCoin();
        hide();

    }
    public void ComfirmUpgradeEvent()
    {
        PlayerData.Instance.Money += PlayerData.Instance.levelUPBonusCoins();
    }
    #endregion
    #region UI action & animation method
    public GameObject filpCoinPrefab;
    public GameObject coinPanel; 
    void GenerateFilpCoin()
    {
        for (var i = 0; i < 13; i++)
        {
            var coin = Instantiate(filpCoinPrefab);
            coin.transform.SetParent(coinPanel.transform, false);
            coin.transform.localScale = Vector3.one;
            // Each coin ends at a random point in x from -50 to 180 and y from -120 to 40, then
            // flies to (-310, 230).
            var endX = UnityEngine.Random.Range(-50f, 180);
            var endY = UnityEngine.Random.Range(-120f, 40);
            coin.transform.localPosition = new Vector3(110, -200, -1000);

            var sq = DOTween.Sequence();
            // Update mode set to true makes the sequence ignore Time.timeScale, so it still runs
            // if the game is paused.
            sq.SetUpdate(true);
            sq.Append(coin.transform.DOLocalMove(new Vector3(105,-141,-1000), 0.1f));
            sq.Append(coin.transform.DOLocalMove(new Vector3(endX, endY,-1000), 0.13f));
            // Append returns the sequence, so OnComplete fires after all three moves; the coin is
            // destroyed 0.1 seconds later.
            sq.Append(coin.transform.DOLocalMove(new Vector3(-310,230,-1000), 0.23f)).OnComplete(() =>
            {
                Destroy(coin, 0.1f);
            });
            // Staggers launches: coin 0 waits 0.03 seconds and coin 12 waits 0.39 seconds before
            // its 0.46 seconds of movement.
            sq.PrependInterval(0.03f + i * 0.03f);
        }
    }

    void hide(bool destroy = true , float delay = 0.5f)
    {
        // An enabled Animator writing this transform would overwrite the scale tween each frame.
        GetComponent<Animator>().enabled = false;

        var trans = gameObject.GetComponent<RectTransform>();
        var shadow = transform.parent.gameObject.GetComponent<Image>();

        // The shadow fade and the shrink both wait 0.86 seconds, then run for 0.1 and 0.5 seconds.
        Tween fadeTween = shadow.DOFade(0f, 0.1f).SetDelay(0.86f);
        fadeTween.SetUpdate(true);
        Tween shrinkTween = trans.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(0.86f).OnComplete(() =>
            {
                if (destroy)
                {
                    // Destroys the parent root and this child with it, after delay (0.5 seconds by
                    // default).
                    Destroy(this.transform.parent.gameObject, delay);
                }
                if (UpgradeViewWillDisappear != null)
                {
                    UpgradeViewWillDisappear();
                    UpgradeViewWillDisappear = null;
                }
            });
        shrinkTween.SetUpdate(true);
    }
    #endregion

    void setupUI()
    {
        newLevelText.text = PlayerData.Instance.Level.ToString();
        
        // The shown bonus comes from the same call that Comfirm later adds to Money.
        benefitCoinsText.text = "+" + PlayerData.Instance.levelUPBonusCoins() + " coins";

        maxBetText.text = "Max Bet " + PlayerData.Instance.maxBetNumber();
        megaBonusText.text = "Mega Bonus " + PlayerData.Instance.MegaBonus();
    }
}
