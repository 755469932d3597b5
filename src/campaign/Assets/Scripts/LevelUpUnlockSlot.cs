using UnityEngine;
using System;
using UnityEngine.UI;
using EvdeNor;

/// <summary>
/// the dialog we show  level up and unlock new slots
/// </summary>
public class LevelUpUnlockSlot : EasyMonoBehaviour
{
    /// <summary>
    /// invoke after animator complete.
    /// </summary>
    public Action afterComplete = null;
    /// <summary>
    /// the type of new slot.
    /// </summary>
    public SlotsGameType slotGameType;
    /// <summary>
    /// the animator that cast tip text before the slot icon.
    /// </summary>
    public Animator tipAnimator;
    /// <summary>
    /// new slot icon
    /// </summary>
    public Image slotIcon;
    /// <summary>
    /// slot icon mask which show below slot icon
    /// </summary>
    public Image slotMaskIcon;
    /// <summary>
    /// go spin button
    /// </summary>
    public Button goSpin;
    /// <summary>
    /// the icon of vip level
    /// </summary>
    public Image vipIcon;
    /// <summary>
    /// the pile of coin that falling down
    /// </summary>
    public PileCoins pileCoins;
    /// <summary>
    /// the click area for open vip panel.
    /// </summary>
    public Button vipPanel;
    /// <summary>
    /// continue button.
    /// </summary>
    public Button continueBtn;
    /// <summary>
    /// the sprite of vip level.
    /// </summary>
    public Sprite[] vipSprites = new Sprite[7];

    /// <summary>
    /// start invoke.
    /// </summary>
    private void Start()
    {
        GameContext.slotAudios.Play_level_up();

        //slot icon
        string gameName = slotGameType.ToString();
        // Loaded here and released in OnDestroy under the same id. slotGameType must be set before
        // Start.
        string bundleName = PresetAssetBundleManager.GetLoadSlotBundleId(slotGameType);
        GameContext.PresetBundles.LoadBundle(bundleName);

        // For a type named X, this is Assets/_EvdeNor/LoadSlot/Page/X_load/X.png.
        string iconPath = string.Format("Assets/_EvdeNor/LoadSlot/Page/{0}_load/{0}.png", gameName);
        Sprite iconSprite = GameContext.PresetBundles.LoadAsset<Sprite>(bundleName, iconPath);

        slotIcon.sprite = iconSprite;
        slotMaskIcon.sprite = iconSprite;

        vipIcon.sprite = vipSprites[(int)GameData.Instance.VipLevel];

        // Tip text starts after 0.3 s; the coin pile falls at 2.5 s.
        DelayInvoke(0.3f, () => tipAnimator.enabled = true);

        DelayInvoke(2.5f, () => pileCoins.Play(OnPileFalled));

        goSpin.onClick.AddListener(OnGoSpin);
        vipPanel.onClick.AddListener(OnVip);
        continueBtn.onClick.AddListener(OnContinue);

        // Unlike LevelUpReward, continue stays visible but cannot be pressed until the pile has
        // fallen.
        continueBtn.interactable = false;
    }
    /// <summary>
    /// call when pile of coins is stop above the bukkit
    /// </summary>
    private void OnPileFalled()
    {
        continueBtn.interactable = true;
    }
    /// <summary>
    /// open the vip panel dialog
    /// </summary>
    private void OnVip()
    {
        pileCoins.gameObject.SetActive(false);
        SlotMenus.Current.ShowVipPanelDialog(() => pileCoins.gameObject.SetActive(true));
    }
    /// <summary>
    /// on player click go to slot.
    /// </summary>
    private void OnGoSpin()
    {
        // Removed first, so a second click does nothing.
        goSpin.onClick.RemoveListener(OnGoSpin);
        // do boomcoins
        BoomCoins boomCoins = GameObject.Find("BoomCoinsUI").GetComponent<BoomCoins>();
        // There is no hide here: the reward is given, then the slot scene loads the new slot with
        // its own payline count.
        boomCoins.onComplete = () =>
        {
            RewardPlayer();
            // go to slot game
            SlotInformation slotInfo = SlotData.Instance.GetInformation(slotGameType);
            PaylineBet lineBet = new PaylineBet();
            lineBet.Setup(slotInfo.paylineCount);
            GameRouting.GoSlotScene(slotInfo, lineBet);
        };
        boomCoins.StartBoomCoins();
    }
    /// <summary>
    /// on player click continue button.
    /// </summary>
    private void OnContinue()
    {
        continueBtn.onClick.RemoveListener(OnContinue);
        // play boomcoins
        BoomCoins boomCoins = GameObject.Find("BoomCoinsUI").GetComponent<BoomCoins>();
        boomCoins.onComplete = () =>
        {
            RewardPlayer();

            var hide = this.GetComponent<ShowHideView>();
            // afterComplete runs when the dialog finishes hiding.
            hide.onHide = afterComplete;
            hide.Hide();
        };
        boomCoins.StartBoomCoins();
    }

    /// <summary>
    /// reward player with level up.
    /// </summary>
    private void RewardPlayer()
    {
        GameContext.Instance.RewardLevelUp();
    }
    /// <summary>
    /// invoke on destroy. release the bundle of slot which this object will loaded.
    /// </summary>
    private void OnDestroy()
    {
        // The id must match the one loaded in Start, so slotGameType must not change after Start.
        string bundleName = PresetAssetBundleManager.GetLoadSlotBundleId(slotGameType);
        GameContext.PresetBundles.Release(bundleName);
    }
}
