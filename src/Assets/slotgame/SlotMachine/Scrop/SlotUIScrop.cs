/*
 * Holds a slot machine's bottom bar and overlay UI. FindDependence must run first: it finds the
 * buttons, texts and tips under SlotGameUICanvas by path, wires the bet buttons and sets the idle
 * tip. SetPaylineBet and SetupJackpotPrizeUI then supply the bet model and jackpot view that the
 * bet handlers use. Each bet change records the old total, changes the PaylineBet, passes old and
 * new totals to the jackpot view and refreshes the total text and per-line tip. Free-spin and
 * wild-feature methods swap the MAX button for the Feature slot, and tournament data is synced on
 * Start and OnDestroy when its PlayerPrefs key exists.
 */
using UnityEngine;
using UnityEngine.UI;
using slotgame.toolkit;
using EvdeNor;

/// <summary>
/// Slot UI scrop.
/// 较复杂的UI逻辑应该使用独立可重用的对象来控制。这对该对象而言,大多数时候只需要一个简单的伸缩点击就好了
/// 在接入时，先找到现有UI的组合，如果大部分复用则添加那部分组合
/// 复杂的UI控制，应该使用独立的特定的对象来控制。
/// </summary>
public class SlotUIScrop : EasyMonoBehaviour 
{
	[HideInInspector]
	public GameObject gameBottom;
	
	[HideInInspector]
    public Button bottom_i;
	
	[HideInInspector]
    public Button bottom_decrease;
	
	[HideInInspector]
    public Button bottom_increase;
	
	[HideInInspector]
    public Button bottom_max;

	[HideInInspector]
    public Text totalBet;

	[HideInInspector]
    private JumpText winJump;

    private Text lineWin;
    private Text reelBottomTipText;

    [HideInInspector]
    public SpinButton spinButton;
    public Transform featureUITf;

    private FreeSpinBottomUI freeSpinBottomUI;
    private GameTip jackpotEnable;
    private GameTip jackpotDisable;
    private GameUIScrop gameUIScrop;

    [HideInInspector]
    public Jackpot1Prize jackpot1Prize;

    [HideInInspector]
    public Jackpot3Prizes jackpot3Prizes;

    private PaylineBet paylineBet;
    private JackpotPrizeView jackpotPrizeHelper;
    /// <summary>
    /// Tip 0 holds the idle text set in FindDependence; tip 1 holds the per-line bet text set by
    /// OnPaylineBetChange.
    /// </summary>
    private ReelBottomTurnTip reelBottomTurnTip = new ReelBottomTurnTip();
    private WinNormal winNormal;
	private SlotMenus slotGameMenus;
    private LeprechaunWildFeatureUI leprechaunWildFeatureUI;

    public System.Action onSpinClick;
    public System.Action onSpinLongPress;

    [HideInInspector]
    public Transform SlotGameUICanvas;
    public Tournament tournament;

    /// <summary>
    /// Not cached: each read calls slotGameMenus again, so read it once per use.
    /// </summary>
    public StartFreeSpinUIView StartFreeSpin {
        get { 
            return slotGameMenus.ShowStartFreeSpin();
        }
    }

    public StartFreeSpinUIView MoreFreeSpin {
        get {
            return slotGameMenus.ShowMoreFreeSpin();
        }
    }

    // 由来弹出免费里面胜利对话框
    public FreeSpinWinDialog FreeSpinWinDialog {
        get {
            return slotGameMenus.ShowFreeSpinWinDialog();
        }
    }

    void Start() {
        // Stored tournament data is restored only when its PlayerPrefs key exists;
        // TryStartTournament runs either way.
        if (PlayerPrefs.HasKey(Tournament.mainKey)) {
            tournament.SyncDataFromStaticInstance();
        };
        tournament.TryStartTournament();
    }

    void OnDestroy() {
        if (PlayerPrefs.HasKey(Tournament.mainKey)) {
            tournament.SaveDataToStaticInstance();
        }
    }

    public void TrySyncTournament(long win) {
        // Forwards the win only when a tournament is found and its data exists in PlayerPrefs.
        if (tournament != null && PlayerPrefs.HasKey(Tournament.mainKey)) {
            tournament.UpdatePlayerGetFromPlayerData(win);
        }
    }

    public Transform UiRoot {
        get { 
            // Searches the scene on every read; FindDependence reads it once and caches it in
            // SlotGameUICanvas.
            return GameObject.Find("SlotGameUICanvas").transform; 
        }
    }

	public void FindDependence()
	{
        SlotGameUICanvas = UiRoot;
        gameUIScrop = GameUIScrop.FindNow;

        // GameBottom
        gameBottom = SlotGameUICanvas.Find("GameBottom").gameObject;
        Transform bottomTf = gameBottom.transform;
        bottom_i = bottomTf.Find("i").GetComponent<Button>();
        bottom_decrease = bottomTf.Find("TotalBet/-").GetComponent<Button>();
        bottom_increase = bottomTf.Find("TotalBet/+").GetComponent<Button>();
        bottom_max = bottomTf.Find("MAX").GetComponent<Button>();
        totalBet = bottomTf.Find("TotalBet/Bet").GetComponent<Text>();

        Transform totalWinTf = bottomTf.Find("TotalWin/Win");
        winJump = totalWinTf.GetComponent<JumpText>();

        spinButton = bottomTf.Find("GameSpin").GetComponent<SpinButton>();
        featureUITf = bottomTf.Find("Feature");

        winNormal = SlotGameUICanvas.Find("NormalWinTip").GetComponent<WinNormal>();
        jackpotEnable = SlotGameUICanvas.Find("JackpotEnableDisable/TipJackpotEnable").GetComponent<GameTip>();
        jackpotDisable = SlotGameUICanvas.Find("JackpotEnableDisable/TipJackpotDisable").GetComponent<GameTip>();
		// Found from the scene root, not under the UI canvas.
		slotGameMenus = GameObject.Find("SlotGameMenus").GetComponent<SlotMenus>();

        jackpot1Prize = SlotGameUICanvas.Find("JackpotPrize/Jackpot1Prizes").GetComponent<Jackpot1Prize>();
        jackpot3Prizes = SlotGameUICanvas.Find("JackpotPrize/Jackpot3Prizes").GetComponent<Jackpot3Prizes>();

        lineWin = SlotGameUICanvas.Find("SlotGameTip/WinText").GetComponent<Text>();
        reelBottomTipText = SlotGameUICanvas.Find("SlotGameTip/Flow").GetComponent<Text>();

        SlotIntroduceWindow intro = GetComponent<SlotIntroduceWindow>();

        // The intro window must be on the same GameObject as this script.
        bottom_i.onClick.AddListener(intro.OnIntroduceButtonClick);
        bottom_decrease.onClick.AddListener(OnDecreaseBet);
        bottom_increase.onClick.AddListener(OnIncreaseBet);
        bottom_max.onClick.AddListener(OnMaxBet);


        leprechaunWildFeatureUI = new LeprechaunWildFeatureUI(featureUITf);

        // Replaces any tournament set in the inspector with the one under TournamentCanvas.
        tournament = GameObject.Find("/TournamentCanvas/Tournament").GetComponent<Tournament>();

        // 底部转动提示设置
        reelBottomTurnTip.text = reelBottomTipText;
        reelBottomTurnTip.monoCtx = this;
        reelBottomTurnTip.SetTip(0, "Game Over - Play Now");
	}

    /// <summary>
    /// Kept here and handed to the SpinButton, which calls them on tap and long press.
    /// </summary>
    public void SetupSpinBtnListener(System.Action onSpinClick, System.Action onSpinLongPress) {
        this.onSpinClick = onSpinClick;
        this.onSpinLongPress = onSpinLongPress;

        spinButton.onClickListener = onSpinClick;
        spinButton.onLongPressListener = onSpinLongPress;
    }

    // 显示免费游戏次数(Wild扩展时候)
    public void UpdateUiForStartWildStreak() {
        // Wild streak and normal mode toggle the MAX button and the Feature slot in opposite ways.
        bottom_max.gameObject.SetActive(false);
        featureUITf.gameObject.SetActive(true);
        leprechaunWildFeatureUI.ShowBottomWildStreak();
    }

    public void UpdateUiForEndWildStreak() {
        bottom_max.gameObject.SetActive(true);
        featureUITf.gameObject.SetActive(false);
        leprechaunWildFeatureUI.HideBottomWildStreak();
    }


    // 显示WildReSpin新turn次数(Wild进入时候)
    public void UpdateUiForStartWildReSpin() {
        // Relies on freeSpinBottomUI, which only UseBottomUI creates.
        freeSpinBottomUI.gameObject.SetActive(false);
        leprechaunWildFeatureUI.ShowBottomWildRespin();
    }

    public void UpdateUiForEndWildReSpin() {
        freeSpinBottomUI.gameObject.SetActive(true);
        leprechaunWildFeatureUI.HideBottomWildReSpin();
    }

    // 显示Slot中间文本
    public void ShowLineWin(int lineIndex, int win) {
        lineWin.text = string.Format("Line {0} wins {1}", lineIndex + 1, win.ToString("N0"));
    }

    // 隐藏Slot中间文本
    public void HideLineWin() {
        lineWin.text = string.Empty;
    }

    // 显示下底部闪烁提示文本
    public void ShowIdleReelBottomTip() {
        reelBottomTurnTip.TurnShow();
    }

    // 显示全部停止旋转的提示文本
    public void ShowSpinningReelBottomTip() {
        // Shows tip 1, the per-line bet text, fixed instead of turning between tips.
        reelBottomTurnTip.NotTurnShow(reelBottomTurnTip.GetTip(1));
    }

    // 底部胜利动画使用的文本对象
    public WinNormal GetWinNormal() {
        return winNormal;
    }

    public void SetPaylineBet(PaylineBet paylineBet) {
        this.paylineBet = paylineBet;
        OnPaylineBetChange();
    }

    // 线机数量改变
    private void OnPaylineBetChange() {
        string lineBetText = string.Format("Bet Per Line {0}", this.paylineBet.OneLineBet.ToString("N0"));
        reelBottomTurnTip.SetTip(1, lineBetText);
    }

    #region Jackpot UI
    // 更新玩家的游戏机器中的Jackpot价格奖池UI
    public void SetupJackpotPrizeUI(SlotGameJackpot slotGameJackpot, PaylineBet paylineBet) {
        jackpotPrizeHelper = new JackpotPrizeView(
            paylineBet, 
            jackpot1Prize, 
            jackpot3Prizes,
            jackpotEnable, jackpotDisable
        );
        jackpotPrizeHelper.SetSlotGameJackpot(slotGameJackpot);
    }
    #endregion

    // 底部UI面板
    // 显示最大线机按钮
    public void UseNormalBottomUI() {
        bottom_max.gameObject.SetActive(true);
        featureUITf.gameObject.SetActive(false);
        // UseBottomUI adds its instance under featureUITf, so this pairs with it by destroying the
        // last child there.
        Destroy(featureUITf.GetChild(featureUITf.childCount - 1).gameObject);
    }

    // 显示线机免费旋转文本
    public void UseBottomUI(int multipiler) {
        bottom_max.gameObject.SetActive(false);
        featureUITf.gameObject.SetActive(true);

        var freeSpinUIPath = "Assets/_EvdeNor/Slots/Prefab/FreeSpin/FreeSpinBottomUI.prefab";
        // Each call instantiates a new bottom UI and replaces the reference that the free-spin and
        // wild-respin methods use.
        freeSpinBottomUI = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.freespin, featureUITf, freeSpinUIPath).GetComponent<FreeSpinBottomUI>();
        freeSpinBottomUI.UpdateMultipiler(multipiler);
    }

    public void UpdateFreeSpinBottomWin(long win, float duration=0) {
        UpdateWinTo(win, duration);
    }

    public void UpdateFreeSpinBottomRemainAndCount(int completed, int remain) {
        freeSpinBottomUI.UpdateRamainAndCount(completed, remain);
    }

    // jump 0 to win
    public void UpdateWinTo(long win, float duration=0) {
        winJump.Jump(win, duration);
    }

    // jump win
    public void UpdateWin(long win, float duration = 0) {
        winJump.Jump(0, win, duration);
    }

    // 更新线机量
    public void UpdateTotalBet(PaylineBet paylineBet) {
        // Bets
        totalBet.text = paylineBet.Total.ToString("N0");
        // White when PaylineBet reports the total can be bet, red otherwise.
        if (paylineBet.CanBet) {
            totalBet.color = Color.white;
        } else {
            totalBet.color = Color.red;
        }

        OnPaylineBetChange();
    }

    // 对纺机旋转按钮进行控制超时端
    public void UpdateSpinButtonState(SpinState state, SpinMode mode, bool nextFreeSpinTurn) {
        spinButton.UpdateState(state, mode, nextFreeSpinTurn);
    }

    // 控制bottom的相关控制
    public void SetControalButton(bool interactabel) {
        bottom_i.interactable = interactabel;
        bottom_decrease.interactable = interactabel;
        bottom_increase.interactable = interactabel;
        bottom_max.interactable = interactabel;

        // Also toggles the shared game UI's controls, so both bars lock and unlock together.
        gameUIScrop.SetControlButton(interactabel);
    }

    // 最大的线机量
    public void OnMaxBet() {
        // The old total is captured before the change so the jackpot view gets both values.
        long prev = paylineBet.Total;
        paylineBet.UseLevelMaxBet();
        jackpotPrizeHelper.OnBetChange(prev, paylineBet.Total);
        UpdateTotalBet(paylineBet);
    }

    //显式信息
    public void OnIncreaseBet() {
        // At the level limit nothing changes; a max-bet level information event is raised instead.
        if (paylineBet.LevelLimitIncrease) {
            GameEvents.LevelInformation(LevelInformationEvent.Type.MaxBet);
        }
        else {
            long prev = paylineBet.Total;
            paylineBet.Increase();
            jackpotPrizeHelper.OnBetChange(prev, paylineBet.Total);
            UpdateTotalBet(paylineBet);
        }
    }

    // 减小线机量
    public void OnDecreaseBet() {
        // No bound check here; the lower limit is left to PaylineBet.Decrease.
        long prev = paylineBet.Total;
        paylineBet.Decrease();
        jackpotPrizeHelper.OnBetChange(prev, paylineBet.Total);
        UpdateTotalBet(paylineBet);
    }

}
