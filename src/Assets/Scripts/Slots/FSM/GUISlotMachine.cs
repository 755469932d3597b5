/*
 * Drives a three-reel slot screen as a state machine. State objects for Normal, Spin, AutoSpin,
 * Bonus and Settle are created lazily and swapped through CurrentState, whose setter tells the
 * outgoing state which state replaces it. Start sets things up in a fixed order: it resets session
 * totals, enters Normal, fetches scene data, which sets SlotScene and its symbol and sound
 * managers, subscribes to events, builds the payline and scatter calculators from the symbol
 * manager and configures each reel. Taps and long presses arrive as per-state events that change
 * state or quick-stop the reels. Spin, reel-stop and result events play sounds, deduct the bet,
 * compute rewards from a 3x3 outcome matrix and pay out, and OnDestroy undoes the subscriptions
 * and calculators.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// hook to slotmachine's FSM
public class GUISlotMachine : MonoBehaviour
{
    /// <summary>
    /// The active state; each of the other fields below is built once on first access and holds a
    /// reference back to this machine.
    /// </summary>
    private GUIFSM _current;
    private GUINormalFSM _normal;
    private GUIAutoSpinFSM _autoSpin;
    private GUISpinFSM _spin;
    private GUIBonusFSM _bonus;
    private GUISettleFSM _settle;
    private GUIInterruptFSM _interrupt;

    public SymbolEntityManager sceneSymbolManager;
    public SlotSceneSoundManager sceneSoundManager;
    private string sceneName = string.Empty;
    /// <summary>
    /// Setting the scene replaces the symbol manager, copies its animationLevel into
    /// GUISlotResultHandler and replaces the sound manager, so the calculators and reels must be
    /// initialized after this runs.
    /// </summary>
    public string SlotScene
    {
        get { return sceneName; }
        set
        {
            sceneName = value;
            sceneSymbolManager = SymbolEntityManager.SymbolManagerForScene(value);
            GUISlotResultHandler.Instance.animationLevel = sceneSymbolManager.animationLevel;
            sceneSoundManager = SlotSceneSoundManager.SlotSceneSoundManagerForScene(value);
        }
    }
    //UI表现类
    public SlotLine[] AllLines;
    public AudioSource bgm;

    /// <summary>
    /// Finds the object named SlotMachineController and caches its component in mins; if the object
    /// is absent it returns null without caching, so later calls search again.
    /// </summary>
    public static GUISlotMachine Instance
    {
        get
        {
            if (mins == null)
            {
                GameObject go = GameObject.Find("SlotMachineController");
                if (go == null)
                {
                    return null;
                }
				mins = go.GetComponent<GUISlotMachine>();
            }
            return mins;
        }
    }

    public GUIFSM CurrentState
    {
        get
        {
            return _current;
        }
        // The previous state's LeaveTo runs after _current already points to the new state. The
        // first assignment has no previous state, so no LeaveTo is called. A null value is logged
        // but still assigned.
        set
        {
            GUIFSM preState = null;
            if (_current != null)
            {
                preState = _current;
            }
            if (value == null)
            {
                GUIDebug.LogError("什么鬼");
            }
            _current = value;
            if(preState != null)
            {
                preState.LeaveTo(_current);
                preState = null;
            }
        }
    }

    /// <summary>
    /// Each state getter below follows the same lazy pattern: one instance per machine, created on
    /// first access.
    /// </summary>
    public GUINormalFSM Normal
    {
        get
        {
            if (_normal == null)
            {
                _normal = new GUINormalFSM(this);
            }
            return _normal;
        }
    }

    public GUIAutoSpinFSM AutoSpin
    {
        get
        {
            if(_autoSpin == null)
            {
                _autoSpin = new GUIAutoSpinFSM(this);
            }
            return _autoSpin;
        }
    }

    public GUISpinFSM Spin
    {
        get
        {
            if (_spin == null)
            {
                _spin = new GUISpinFSM(this);
            }
            return _spin;
        }
    }

    public GUIBonusFSM Bonus
    {
        get
        {
            if (_bonus == null)
            {
                _bonus = new GUIBonusFSM(this);
            }
            return _bonus;
        }
    }

    public GUISettleFSM Settle
    {
        get
        {
            if (_settle == null)
            {
                _settle = new GUISettleFSM(this);
            }
            return _settle;
        }
    }
	[Obsolete]
    public GUIInterruptFSM Interrupt
    {
        get
        {
            if (_interrupt == null)
            {
                _interrupt = new GUIInterruptFSM(this);
            }
            return _interrupt;
        }
    }
    /// <summary>
    /// Sum of bets deducted since EnterSlotEvent; each spin adds SlotBetInfo.TotalBet in
    /// deductPlayerAsset.
    /// </summary>
    public int totalBetThisSlot;//==本次游戏进入老虎机界面签开始的押注没干赢钱==
    public int totalWinThisSlot;
    /// <summary>
    /// Accumulates wins of spins that started from Bonus, and is reset when Bonus is entered from a
    /// non-Bonus chain.
    /// </summary>
    public int totalWinDuringFreeSpin;
    private System.DateTime enterTime;
    /// <summary>
    /// True when money cannot cover one full bet, for example 90 against a total bet of 100.
    /// </summary>
    public bool OutOfMoney
    {
        get
        {
            return MonoSingletion<PlayerData>.Instance.Money < SlotBetInfo.TotalBet;
        }
    }
    private void PlayBGM()
    {
        if(MonoSingletion<PlayerData>.Instance.SoundOn && this.bgm != null)
        {
            this.bgm.Play();
        }
    }

    // Use this for initialization
    void Start()
    {
        // FetchSceneData must come before the calculator and reel setup, because it sets SlotScene
        // and with it sceneSymbolManager, which those steps read.
        EnterSlotEvent();
        PlayBGM();
        CurrentState = Normal;
        SlotSceneManager.FetchSceneData();
        loadGameEvent();
        loadEventToSlotActionController();//加载变现策略的event
        InitPaylineWinCalculator();
        InitScatterWinCalculator();
        InitAllLines();
        GUIBottomBarController.Instance.SetPlayedLine();
        SlotWinSymbolAnimation.Instance.Init();
        // The animation is chosen from the scene-info name; a name AnimationForScene does not know
        // yields null here.
        GUIAnimationFactory.AnimationForScene(SlotSceneInfo.getSceneName()).Init();
    }

    // 上报服务器玩家赢钱情况
    private void ReportPlayerWin(int win, int bet, bool ifhaveBonus)
    {
    }

    // 上报玩家從bonus中收集的金錢
    private void ReportBonusWin()
    {
    }

    public void EnterSlotEvent()
    {
        totalBetThisSlot = 0;
        totalWinThisSlot = 0;
        MonoSingletion<PlayerData>.Instance.CurrentScene = "game";
        enterTime = System.DateTime.Now;
    }

    public void ExitSlotEvent()
    {
        TimeSpan duration = System.DateTime.Now - enterTime;
    }

    /// <summary>
    /// Receives the name of each entered state. On entering "Bonus", the free-spin total is reset
    /// only if the state two steps before Settle was not Bonus, so chained bonus rounds keep
    /// accumulating.
    /// </summary>
    public void SlotSpinStartEvent(string state)
    {
        if (state.Equals("Spin"))
        {
        }
        else if (state.Equals("Bonus") && this.Settle.fromState.fromState.stateType != GUIFSM.ProcessState.Bonus)
        {
            totalWinDuringFreeSpin = 0;
        }
    }

    /// <summary>
    /// Scatter tables are loaded only for scenes with a free-spin feature; CalculateReward uses the
    /// same check before scoring scatters.
    /// </summary>
    private void InitScatterWinCalculator()
    {
        if (sceneSymbolManager.HaveFreeSpinFeature)
        {
            Caculate3X3ScatterWin.Init(sceneSymbolManager.scatter_payback,
                sceneSymbolManager.freespin_table,
                sceneSymbolManager.freespin_table_freespin,
                sceneSymbolManager.freespin_win_multiplier);
        }
    }

    /// <summary>
    /// Flattens each SymbolEntity into parallel arrays that share the index of
    /// sceneSymbolManager.symbols: entry i holds symbol i's type, wild multiplier and category
    /// strings.
    /// </summary>
    private void InitPaylineWinCalculator()
    {
        string[] symbolNames = new string[sceneSymbolManager.symbols.Length];
        string[][] symbolCategorys = new string[sceneSymbolManager.symbols.Length][];
        int[] symbolWildMuls = new int[sceneSymbolManager.symbols.Length];
        for (int i = 0; i < sceneSymbolManager.symbols.Length; i++)
        {
            SymbolEntity entity = sceneSymbolManager.symbols[i];
            symbolNames[i] = entity.type;
            symbolWildMuls[i] = entity.wildMultiplier;
            string[] categoryStrs = new string[entity.category.Count];
			entity.category.CopyTo(categoryStrs);
            symbolCategorys[i] = categoryStrs;
        }
        Caculate3X3PaylineWin.Init(
            sceneSymbolManager.payways,
            sceneSymbolManager.payways_multiply_wild_multiplier,
            sceneSymbolManager.paybacks,
            symbolNames,
            symbolCategorys,
            symbolWildMuls
            );
    }

    private void unInitPaylineWinCalculator()
    {
        Caculate3X3PaylineWin.UnInit();
    }

    /// <summary>
    /// Per-reel settings indexed by reel: reel 0 spins 8 symbols over 0.5 s, reel 1 spins 16 over 1
    /// s and reel 2 spins 24 over 1.5 s, so AllLines may hold at most three reels.
    /// </summary>
    int[] lineSpinSymbolsCnt = { 8, 16, 24 };
    float[] lineSpinDuration = { 0.5f, 1, 1.5f };
    void InitAllLines()
    {
        for (int i = 0; i < AllLines.Length; i++)
        {
            AllLines[i].SlotScene = SlotScene;
            AllLines[i].indexAtSlot = i;
            AllLines[i].defaultSpinSymbolCnt = lineSpinSymbolsCnt[i];
            AllLines[i].spinDuration = lineSpinDuration[i];
            AllLines[i].SetLineView();
        }
    }

    /// <summary>
    /// Every handler added here has a matching removal in unloadGameEvent; keep the two lists in
    /// step so a destroyed machine leaves nothing subscribed.
    /// </summary>
    private void loadGameEvent()
    {
        GameEventHandler.Instance.onGameWillSpin += startSpin;
        GameEventHandler.Instance.onGamePrepareSpin += beforeSpin;
        GameEventHandler.Instance.onGameFinishSpin += afterSpinFinish;
        GameEventHandler.Instance.onSpinButtonTap += Tap;
        GameEventHandler.Instance.onSpinButtonLongTap += LongTap;
        GameEventHandler.Instance.onSpinBtnTapAtNormal += normalTap;
        GameEventHandler.Instance.onSpinBtnTapAtSpin += spinTap;
        GameEventHandler.Instance.onSpinBtnTapAtAutoSpin += autospinTap;
        GameEventHandler.Instance.onSpinBtnTapAtBonus += bonusTap;
        GameEventHandler.Instance.onSpinBtnTapAtSettle += settleTap;
        GameEventHandler.Instance.onSpinBtnLongPressAtNormal += normalLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtSpin += spinLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtAutoSpin += autospinLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtBonus += bonusLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtSettle += settleLongpress;
        GameEventHandler.Instance.onCantContinueSpin += cannotSpin;
        GameEventHandler.Instance.onCantContinueAutoSpin += cannotAutospin;
        GameEventHandler.Instance.onNoMoreBonusOrFreeSpin += BonusEnd;
        GameEventHandler.Instance.onSingleLineFinishSpin += singleLineStop;
        GameEventHandler.Instance.onSlotResultFixed += PlayerMoneyAddBy;
        GameEventHandler.Instance.onEnterState += SlotSpinStartEvent;
    }

    private void unloadGameEvent()
    {
        GameEventHandler.Instance.onGameWillSpin -= startSpin;
        GameEventHandler.Instance.onGamePrepareSpin -= beforeSpin;
        GameEventHandler.Instance.onGameFinishSpin -= afterSpinFinish;
        GameEventHandler.Instance.onSpinButtonTap -= Tap;
        GameEventHandler.Instance.onSpinButtonLongTap -= LongTap;
        GameEventHandler.Instance.onSpinBtnTapAtNormal -= normalTap;
        GameEventHandler.Instance.onSpinBtnTapAtSpin -= spinTap;
        GameEventHandler.Instance.onSpinBtnTapAtAutoSpin -= autospinTap;
        GameEventHandler.Instance.onSpinBtnTapAtBonus -= bonusTap;
        GameEventHandler.Instance.onSpinBtnTapAtSettle -= settleTap;
        GameEventHandler.Instance.onSpinBtnLongPressAtNormal -= normalLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtSpin -= spinLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtAutoSpin -= autospinLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtBonus -= bonusLongpress;
        GameEventHandler.Instance.onSpinBtnLongPressAtSettle -= settleLongpress;
        GameEventHandler.Instance.onCantContinueSpin -= cannotSpin;
        GameEventHandler.Instance.onCantContinueAutoSpin -= cannotAutospin;
        GameEventHandler.Instance.onNoMoreBonusOrFreeSpin -= BonusEnd;
        GameEventHandler.Instance.onSingleLineFinishSpin -= singleLineStop;
        GameEventHandler.Instance.onSlotResultFixed -= PlayerMoneyAddBy;
        GameEventHandler.Instance.onEnterState -= SlotSpinStartEvent;
    }

    /// <summary>
    /// Mirrors Start: event unsubscriptions, view cleanup and payline calculator teardown.
    /// </summary>
    void OnDestroy()
    {
        ExitSlotEvent();
        unloadGameEvent();
        unloadEventToSlotActionController();
        GUIView.CleanSubviews();
        unInitPaylineWinCalculator();
    }

    /// <summary>
    /// Button input is forwarded to whichever state is current, and that state raises the per-state
    /// tap events handled below.
    /// </summary>
    public void Tap()
    {
        CurrentState.Tap();
    }

    public void LongTap()
    {
        CurrentState.LongTap();
    }

    public void ChangeBet()
    {
        CurrentState.ChangeBet();
    }

    /// <summary>
    /// Fires on onGameWillSpin; the bet itself was deducted earlier in beforeSpin.
    /// </summary>
    void startSpin()
    {
        playSpinSound();
        SpinLine();
    }

    AudioSource _spinAudio;
    /// <summary>
    /// Created on first access, and the spin clips are loaded at the same time. Scenes with special
    /// sound take their clips from the sound manager; otherwise four default reel_spin clips are
    /// loaded. playSpinSound relies on this getter to fill spinClips.
    /// </summary>
    public AudioSource spinAudio
    {
        get
        {
            if(_spinAudio == null)
            {
                _spinAudio = this.gameObject.AddComponent<AudioSource>();
                _spinAudio.loop = false;
                _spinAudio.playOnAwake = false;
                _spinAudio.volume = 0.5f;
                if (sceneSoundManager.SpecialSoundForThisScene)
                {
                    spinClips = sceneSoundManager.newClipForReelSpin();
                }
                else
                {
                    spinClips = new AudioClip[4];
                    for (int i = 0; i < 4; i++)
                    {
                        spinClips[i] = ResourcesEx.Load<AudioClip>("audioclip/NEW/" + "reel_spin_0" + (i + 1).ToString());
                    }
                }
                _spinAudio.clip = spinClips[0];
            }

            return _spinAudio;
        }
    }

    AudioClip[] spinClips;
    void playSpinSound()
    {
        if(MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            // Random.Range with integers excludes the upper bound, so the index is 0 to 3 and a
            // scene-supplied clip array needs at least four clips.
            int index = UnityEngine.Random.Range(0,4);
            // This first access goes through the getter, which fills spinClips before it is
            // indexed two lines below.
            spinAudio.Stop();
            // The volume is restored because stopPlaySound fades it to 0 and leaves it there.
            _spinAudio.volume = 0.5f;
            spinAudio.clip = spinClips[index];
            spinAudio.Play();
        }
    }
    void stopPlaySound()
    {
        if(MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            spinAudio.DOFade(0f,0.1f);
        }
    }

    /// <summary>
    /// Each reel restores its own duration, receives its result list after a delay of 0.03 s times
    /// its index (0, 0.03 and 0.06 s), restarts its move index and starts rolling after 0.1 s.
    /// Invoke goes by method name, so those names must match methods on SlotLine.
    /// </summary>
    public void SpinLine()
    {
        for (int i = 0; i < AllLines.Length; i++)
        {
            AllLines[i].spinDuration = lineSpinDuration[i];
            AllLines[i].Invoke("SetLineResultList", 0.03f * i);
            AllLines[i].currentMoveIndex = 0;
            AllLines[i].Invoke("LineRollingOnComplete", 0.1f);
        }
    }

    public bool NextLineExpectBonus(int thisLineIdx)
    {
        int nextLineIndex = thisLineIdx + 1;
        return ThisLineExpectBonus(nextLineIndex);
    }

    /// <summary>
    /// Reels 0 and 1 never anticipate a bonus. For a later reel in range, the special symbols in
    /// the outcomes of reels 0 and 1 are counted, and two or more turn anticipation on. For
    /// example, scatters on both reel 0 and reel 1 make reel 2 return true.
    /// </summary>
    public bool ThisLineExpectBonus(int lineIndex)
    {
        bool haveExpectBonus = false;
        if ((1 >= lineIndex) && (lineIndex >= 0))
        {
            //来三条线，直接返回false
            haveExpectBonus = false;
        }
        else if ((lineIndex > AllLines.Length - 1) || (lineIndex < 0))
        {
            GUIDebug.LogError("数组越界");
            haveExpectBonus = false;
        }
        else
        {
            int numOfScatters = 0; //有几个scatter符号
            List<List<int>> matrixpre = new List<List<int>>();
            matrixpre.Add(AllLines[0].OutCome);
            matrixpre.Add(AllLines[1].OutCome);
            numOfScatters = sceneSymbolManager.specialSymbolCntBeforeLine(matrixpre);
            haveExpectBonus = numOfScatters >= 2;
        }
        return haveExpectBonus;
    }

    /// <summary>
    /// Indexes past the last reel are ignored, which covers NextLineExpectBonus being called for
    /// the final reel.
    /// </summary>
    public void TurnOnExpectBonusOnLine(int lineIdx)
    {
        if (lineIdx > AllLines.Length - 1)
        {
            return;
        }
        GameEventHandler.Instance.LineTurnOnAnticipation(lineIdx);
    }

    void beforeSpin()
    {
        deductPlayerAsset();
    }

    /// <summary>
    /// Runs on onGamePrepareSpin, before the reels move: money drops by the full bet and the
    /// session bet total rises by the same amount.
    /// </summary>
    private void deductPlayerAsset()
    {
        MonoSingletion<PlayerData>.Instance.Money -= SlotBetInfo.TotalBet;
        this.totalBetThisSlot += SlotBetInfo.TotalBet;
    }

    /// <summary>
    /// Reels that are not anticipating a bonus jump ahead so that only their final three symbols
    /// remain to scroll. Reels expecting a bonus keep spinning at full length.
    /// </summary>
    void quickStopSpin()
    {
        GUIDebug.LogError("快速停止");
        for (int i = 0; i < AllLines.Length; i++)
        {
            //如果This line没有expect bonus的话就快速停止
            if (!ThisLineExpectBonus(i))
            {
                // Example: with 24 result symbols and the index at 10, the index becomes 21. With
                // 2 symbols left, the index is left unchanged.
                if ((AllLines[i].physicLineResult.Count - AllLines[i].currentMoveIndex) >= 3)
                {
                    AllLines[i].currentMoveIndex = AllLines[i].physicLineResult.Count - 3;
                }//如果快速停止时，0Line没滚动完成，那么让其停在停止位置
            }
        }
    }

    /// <summary>
    /// Fires once all reels have stopped; the spin sound is faded out before Spin takes over
    /// scoring.
    /// </summary>
    void afterSpinFinish()
    {
        GUIDebug.LogError("这一轮结束,准备结算");
        stopPlaySound();
        Spin.AfterSpin();
    }

    [Obsolete]
    private void checkSpinResult()
    {
        GUISlotResult rs = CalculateReward();
        if (rs.rewardMoney > 0)
        {
            for (int i = 0; i < AllLines.Length; i++)
            {
                AllLines[i].LineFinishSpinCheckPassHalo();
                if (AllLines[i].OutCome[1] != sceneSymbolManager.ghostIdx)
                {
                    AllLines[i].tiles[1].viewController.AnimateTile();
                }
            }
        }
    }

    /// <summary>
    /// A big image on LineHaloMask replaces the per-reel halo check; only one of the two effects
    /// runs.
    /// </summary>
    void playerWinLineSymbolEffect()
    {
        SlotWinSymbolAnimation.Instance.StartAnimationForResult(Settle.result);
        if (LineHaloMask.Instance.bigImage != null)
        {
            LineHaloMask.Instance.AnimateBigImage();
        }
        else
        {
            for (int i = 0; i < AllLines.Length; i++)
            {
                AllLines[i].LineFinishSpinCheckPassHalo();
            }
        }
    }

    /// <summary>
    /// Row i of the matrix holds the first three outcome symbols of reel i, so at most three reels
    /// and at least three outcomes per reel are expected. Line wins come from GUISlotResultHandler;
    /// scatter adjustments are applied only in free-spin scenes.
    /// </summary>
    public GUISlotResult CalculateReward()
    {
        int[] firstLine = new int[3];
        int[] secondLine = new int[3];
        int[] thirdLine = new int[3];
        int[][] matrix = { firstLine, secondLine, thirdLine };
        for (int i = 0; i < AllLines.Length; i++)
        {
            matrix[i][0] = AllLines[i].OutCome[0];
            matrix[i][1] = AllLines[i].OutCome[1];
            matrix[i][2] = AllLines[i].OutCome[2];
        }
        GUISlotResult rs = GUISlotResultHandler.Instance.CalculateRusultForMatrixOutcome(matrix, SlotBetInfo.TotalBetPerLine, SlotBetInfo.TotalBet);
        if (sceneSymbolManager.HaveFreeSpinFeature)
        {
            CheckResultScatter(ref rs);
        }
        return rs;
    }

    /// <summary>
    /// Treats the spin as a re-spin when the state two steps before Settle is Bonus. The scatter
    /// multiplier is scaled by the total bet, so a multiplier of 5 on a bet of 100 gives 500. The
    /// line reward is passed through LineWin, and the awarded free spins are returned through the
    /// ref argument.
    /// </summary>
    public void CheckResultScatter(ref GUISlotResult result)
    {
        int count = sceneSymbolManager.ScatterCntForResult(result.raw_outcome_matrix);
        bool isReSpin = (Settle.fromState.fromState.stateType == GUIFSM.ProcessState.Bonus);
        int freeSpinNumbers = 0;
        result.scatterWinMoney = Caculate3X3ScatterWin.ScatterWin(count, isReSpin, ref freeSpinNumbers) * SlotBetInfo.TotalBet;
        result.rewardMoney = Caculate3X3ScatterWin.LineWin(result.rewardMoney, isReSpin);
        result.freeSpinNumbers = freeSpinNumbers;
    }

    /// <summary>
    /// Toggles auto-spin: turning it on enters AutoSpin, and turning it off only clears
    /// ShouldContinue, leaving the state change to AutoSpin.
    /// </summary>
    bool autospinOn = false;
    public void testAutoSpin()
    {
        if (autospinOn)
        {
            autospinOn = false;
            AutoSpin.ShouldContinue = false;
        }
        else
        {
            autospinOn = true;
            CurrentState = AutoSpin;
        }
    }

    /// <summary>
    /// A tap in Normal starts a single spin.
    /// </summary>
    void normalTap()
    {
        CurrentState = Spin;
    }

    /// <summary>
    /// ShouldContinue is set before the switch so the AutoSpin state already sees it on entry.
    /// </summary>
    void normalLongpress()
    {
        AutoSpin.ShouldContinue = true;
        CurrentState = AutoSpin;
        GameEventHandler.Instance.EnteringAutoSpin();
    }

    /// <summary>
    /// During a spin, a tap quick-stops the reels whether the spin came from AutoSpin or Normal;
    /// from Normal it also drops any queued auto-spin request.
    /// </summary>
    void spinTap()
    {
        GUIDebug.LogError("tap at spin...");
        if (Spin.fromState.stateType == GUIFSM.ProcessState.AutoSpin)
        {
            GUIDebug.LogError("auto-spin中点击，快速停止");
            quickStopSpin();
        }
        else if (Spin.fromState.stateType == GUIFSM.ProcessState.Normal)
        {
            quickStopSpin();
            if (Normal.prepareToAutoSpin)
            {
                GUIDebug.LogError("关闭Normal的autoSpinFlag");
                Normal.prepareToAutoSpin = false;
            }
        }
    }

    /// <summary>
    /// A long press during a Normal spin queues auto-spin through prepareToAutoSpin. During an
    /// auto-spin it cancels, but only while ShouldContinue is still set, so the cancel event fires
    /// once.
    /// </summary>
    void spinLongpress()
    {
        GUIDebug.LogError("long tap at spin...");
        if (Spin.fromState.stateType == GUIFSM.ProcessState.Normal)
        {
            GUIDebug.LogError("打开Normal的autoSpinFlag");
            Normal.prepareToAutoSpin = true;
        }
        else if (Spin.fromState.stateType == GUIFSM.ProcessState.AutoSpin)
        {
            if (AutoSpin.ShouldContinue)
            {
                GUIDebug.LogError("auto-spin中长按，取消autospin");
                GameEventHandler.Instance.CancelingAutoSpin();
                AutoSpin.ShouldContinue = false;
            }
        }
    }

    /// <summary>
    /// Only the continue flag is cleared here; the state is not switched.
    /// </summary>
    void autospinTap()
    {
        AutoSpin.ShouldContinue = false;
    }

    void autospinLongpress()
    {
        GUIDebug.LogError("AutoSpin状态不支持长按");
    }

    void bonusTap()
    {
        GUIDebug.LogError("Bonus状态不支持单击");
    }

    void bonusLongpress()
    {
        GUIDebug.LogError("Bonus状态不支持长按");
    }

    void settleTap()
    {
        GUIDebug.LogError("skip animation");
    }

    void settleLongpress()
    {
        GUIDebug.LogError("Settle状态不支持长按");
    }

    /// <summary>
    /// Scheduled through Invoke with a delay in seconds, so the method name string must match
    /// changeStatueToBonus.
    /// </summary>
    public void TriggerBonus(float delayTime = 0)
    {
        Invoke("changeStatueToBonus", delayTime);
    }

    public void changeStatueToBonus()
    {
        Bonus.StartBonus();
    }

    public void enterSettle()
    {
        CurrentState = Settle;
    }

    /// <summary>
    /// Leaves Settle for whichever state Settle recorded as its destination.
    /// </summary>
    public void exitSettle()
    {
        CurrentState = Settle.destinationState;
    }

    private string outOfMoneyViewPath = "fire_cannon/Prefabs/OutofMoneyPanel";
    /// <summary>
    /// The out-of-money panel is built once under Canvas and registered with GUIView, and later
    /// calls redisplay the registered panel. The machine always returns to Normal afterwards.
    /// </summary>
    void cannotSpin()
    {   // tip player that no money to spin
        if (GUIView.ContainView(outOfMoneyViewPath))
        {
            GUIView.DisplayExistedView(GUIView.subviews[outOfMoneyViewPath], Vector3.one, 0.2f, true, true);
        }
        else
        {
            GameObject alert = GUIView.Display("Canvas", outOfMoneyViewPath, 0.2f);
            GUIView.AddSubview(outOfMoneyViewPath, alert.GetComponent<RectTransform>());
        }
        CurrentState = Normal;
    }

    void cannotAutospin()
    {   //player release finger or click 
        CurrentState = Normal;
    }

    /// <summary>
    /// Clears the bonus target and returns to the state Bonus was entered from.
    /// </summary>
    void BonusEnd()
    {
        Bonus.Target = 0;
        CurrentState = Bonus.fromState;
        ReportBonusWin();
    }

    /// <summary>
    /// Each stopped reel advances Spin.SpinProcess by one, so the count matches the number of reels
    /// that have stopped.
    /// </summary>
    void singleLineStop(int whichLine)
    {
        this.AllLines[whichLine].ThisLineFinishStop();
        Spin.SpinProcess++;
    }

    /// <summary>
    /// Zero and negative wins are ignored. A positive win plays the win effects and is added to the
    /// player's money. If the spin came from Bonus, it is also added to the free-spin total;
    /// otherwise it is passed to ReportPlayerWin with whether free spins were awarded.
    /// </summary>
    public void PlayerMoneyAddBy(int totalWin)
    {
        if (totalWin > 0)
        {
            playerWinLineSymbolEffect();
            MonoSingletion<PlayerData>.Instance.Money += totalWin;
            if (Spin.fromState.stateType == GUIFSM.ProcessState.Bonus)
            {
                this.totalWinDuringFreeSpin += totalWin;
            }
            else
            {
                GUISlotResult rs = this.Settle.result;
                ReportPlayerWin(totalWin, SlotBetInfo.TotalBet, rs.freeSpinNumbers > 0);
            }
        }
    }
    #region 变现策略

    /// <summary>
    /// These subscriptions have matching removals in unloadEventToSlotActionController, which
    /// OnDestroy calls.
    /// </summary>
    private void loadEventToSlotActionController()
    {
        SlotActionController.Instance.ShowHighMulWheelAction += ShowHighMul;
        SlotActionController.Instance.ShowSmallMulWheelAction += ShowLowMul;
        SlotActionController.Instance.ShowSmallPackCoinAction += ShowSmallIAP;
        SlotActionController.Instance.ShowRewardADAction += ShowRewardVideo;
        SlotActionController.Instance.ShowInterstitialADAction += ShowInterstitialAD;
    }

    private void unloadEventToSlotActionController()
    {
        SlotActionController.Instance.ShowHighMulWheelAction -= ShowHighMul;
        SlotActionController.Instance.ShowSmallMulWheelAction -= ShowLowMul;
        SlotActionController.Instance.ShowSmallPackCoinAction -= ShowSmallIAP;
        SlotActionController.Instance.ShowRewardADAction -= ShowRewardVideo;
        SlotActionController.Instance.ShowInterstitialADAction -= ShowInterstitialAD;
    }

    public void ShowMultiplier(int money, bool HighReward, int actionIndex, System.Action deliverAction = null)
    {
		 
    }

    /// <summary>
    /// Uses WinMoney when Settle holds a result and 1000 otherwise; ShowLowMul follows the same
    /// rule with the low-reward flag.
    /// </summary>
    public void ShowHighMul(int actionIndex, System.Action actionToDo, int WinMoney)
    {
        GUIDebug.LogError("变现策略-高倍转盘");
        //试用代码
        if (this.Settle.result != null)
        {
            ShowMultiplier(WinMoney, true, actionIndex, actionToDo);
        }
        else
        {
            ShowMultiplier(1000, true, actionIndex, actionToDo);
        }
    }

    public void ShowLowMul(int actionIndex, System.Action actionToDo, int WinMoney)
    {
        GUIDebug.LogError("变现策略-低倍转盘");
        //试用代码
        if (this.Settle.result != null)
        {
            ShowMultiplier(WinMoney, false, actionIndex, actionToDo);
        }
        else
        {
            ShowMultiplier(1000, false, actionIndex, actionToDo);
        }
    }

    public void ShowSmallIAP(int actionIndex, System.Action actionToDo)
    {
        GUIDebug.LogError("变现策略-小包内购");
    }

    public void ShowRewardVideo(int actionIndex, System.Action actionToDo)
    {
        GUIDebug.LogError("变现策略-激励视频");
    }

    public void ShowInterstitialAD(int actionIndex, System.Action actionToDo)
    {
        GUIDebug.LogError("变现策略-插页广告");
    }
    #endregion
    /// <summary>
    /// Cache behind Instance; it is filled only when the SlotMachineController object is found.
    /// </summary>
    private static GUISlotMachine mins = null;
}
