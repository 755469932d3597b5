/*
 * Drives one slot round from button press to the next spin. Initialize wires the reel callbacks
 * and button callbacks; a press either reports lack of coins, starts TurnMachine or stops the
 * reels by hand. When the last reel finishes its outback, control goes to the feature flow or to
 * NormalSettleWin. From there the chain is the result animation, NormalDecideSwitchMode,
 * DecideMultiplyWheel, SettleBalance, the level-up reward and finally DecideTurnAction, which
 * starts the next auto or free spin. spinFlow records the current stage and gates TurnMachine.
 * nextFlowStep holds the pending delayed step, so a press during settlement can run it at once.
 */
using System.Collections.Generic;
using VeldaTix.Framework;
using EvdeNor;
using EvdeNor.SlotConfig;
using slotgame.toolkit.line;
using UnityEngine;
using System;

namespace slotgame.toolkit
{
    public abstract class SlotGame : EasyMonoBehaviour, ISlotGame
    {
        /// <summary>
        /// xcount sizes the per-reel extra durations and the symbol grid; ycount times the manual
        /// stop delay and is the grid's second dimension.
        /// </summary>
        public int xcount;
        public int ycount;
        public Sprite[] symbolSprites;
        public SymbolCellPool symbolCellPool;
        public MachineReels machineReels;
        public MachineSymbols symbols;

        /// <summary>
        /// Shown on the next reel when that reel is in an additional feature turn (see
        /// DecideEndReelBehaviour).
        /// </summary>
        public ReelFX bonusFX;
        public PaylineFX paylineGridFX;

        /// <summary>
        /// Per-reel extra stop times built in Initialize; additional is indexed by reel and has
        /// xcount entries.
        /// </summary>
        protected TurnReelDurationConfig turnConfig;
        protected SpinMode spinMode;
        protected SpinState spinState;
        protected PaylineBet paylineBet;
        /// <summary>
        /// manualEndSpin is set by a manual stop request; manualEndSpined is set once OnEndSpin has
        /// run through that path. TurnMachine clears both.
        /// </summary>
        protected bool manualEndSpin;
        protected bool manualEndSpined;
        protected DecideWinDialog winProcesser;

        /// <summary>
        /// userWinCoins is the win of the current settlement; addToBalance is what SettleBalance
        /// credits after any multiplier wheel.
        /// </summary>
        protected long userWinCoins;
        protected long addToBalance;
        protected long featureTotalTempStaus;
        protected SlotWorkFlow spinFlow;
        protected Coroutine turnMachineCoroutine;

        protected SlotUIScrop gameUIHelper;
        protected SlotAudios slotAudios;
        [HideInInspector]
        public SlotMachineScrop slotMachineScrop;
        /// <summary>
        /// Records the flow stage at which the player skipped a pending step; DecideTurnActionEx
        /// reads it once and resets it to ReadyForSpin.
        /// </summary>
        protected SlotWorkFlow workFlowCancelBuyUser;

        protected SlotsResource slotResources = new SlotsResource();

        protected PowerfulSlotConfig initialSlotConfig;

        protected int[][] initialBaseWheels;

        public TurnTip turnTip;

        /// <summary>
        /// Pending delayed step; NextStep fills it and TurnMachine's skip path fires it early.
        /// </summary>
        protected FlowStep nextFlowStep = new FlowStep();

        #region 需要实现的抽象方法
        // 对应于：初始化完毕
        public abstract void OnInitialize();

        // 对应于：用户点击Spin按钮之后，机器转动之前，可以通知应该产生什么样子的结果
        // 这个结果，要根据全局：或者是本游戏专用的算法，来生成。
        // 返回：是否允许开始转动，如果余额不足，通过返回false来停止继续转动
        public abstract bool OnTurnMachine();

        public abstract bool LeakCoinsToSpin();

        // 对应于：最后一个轮子，陀螺仪之后（在最后一个轮子已经显示了目标图标，没有震荡之前）
        // 这个时候：开始展示出中奖连线
        public abstract void OnEndSpin();

        // 检查当前是否是免费Spin
        public abstract bool IsFeatureFlow();

        // 对应于：开始本次的游戏特征以及本次结算：切换了免费结算模式
        public abstract void OnFeatureFlow();

        public abstract void NormalSettleWin();

        public abstract void UpdateSpinButton();
        #endregion

        public int id;

        private void OnDisable()
        {
            // Clears the callback on the shared RTP strategy so it no longer points into a
            // disabled game.
            MonoSingleton<GameContext>.Instance.rtpStrategy.onLevelUpdate = null;
        }

        public virtual void Initialize()
        {
            // The turn config is sized by xcount, so xcount must be set before Initialize.
            turnConfig = CreateTurnDurationConfig();
            var info = SlotData.Instance.GetInformation(GetGameType());
            paylineBet = PaylineBet.GetSharedPaylineBet();
            if (paylineBet == null)
            {
                // Without a shared bet, a dev bet sized by this game's payline count is used.
                paylineBet = PaylineBet.Dev_Fake_PaylineBet(info.paylineCount);
            }
            var slotJackpot = JackpotCenter.GetSlotJackpot(info.jackpot);

            machineReels.OnTurn1Complete = OnTurn1Complete;
            machineReels.OnLoopTurnComplete = OnLoopTurnComplete;
            machineReels.OnOutbackComplete = OnOutbackComplete;

            gameUIHelper = slotMachineScrop.gameUIHelper;
            gameUIHelper.SetupSpinBtnListener(OnSpinButtonClick, OnSpinButtonLongPress);

            slotAudios = GameContext.slotAudios;

            slotResources.FillData(GetSymbolSprites());

            // OnInitialize runs after sprites are loaded and before symbols are configured, so
            // overrides can set initialSlotConfig and initialBaseWheels, which are used right
            // after.
            OnInitialize();

            symbolCellPool.Setup();
            symbols.symbolCellPool = symbolCellPool;
            symbols.slotConfig = initialSlotConfig;
            symbols.SetWheels(initialBaseWheels);
            machineReels.Setup(CreateMachineReelTurnDurationConfig());
            gameUIHelper.SetPaylineBet(paylineBet);
            gameUIHelper.SetupJackpotPrizeUI(slotJackpot, paylineBet);
            gameUIHelper.UpdateWin(0);
            gameUIHelper.UpdateTotalBet(paylineBet);
            // Created after the bet UI is set up; it is shared by settlement, the huge-win checks
            // and SettleBalance.
            winProcesser = new DecideWinDialog(gameUIHelper, slotAudios, slotJackpot, paylineBet);
            symbols.Work();

            paylineGridFX.onClear = OnPaylineGridFXClear;
            paylineGridFX.onShowLine = OnShowPaylineFeature;
            // The SlotTip child is optional; turnTip stays unset when it is absent, and every use
            // checks for null.
            var slotTip = transform.Find("SlotTip");
            if (null != slotTip)
            {
                turnTip = slotTip.GetComponent<TurnTip>();
            }
        }

        public virtual void OnShowPaylineFeature(WildPaylineFeature feature)
        {
            var payline = feature.payline;
            var lineIdx = initialSlotConfig.GetPaylineIndex(payline);
            // One line's win is the per-line bet times the feature odds, e.g. 20 × 5 = 100; it is
            // cast to int for display.
            var win = paylineBet.OneLineBet * feature.odds;
            gameUIHelper.ShowLineWin(lineIdx, (int)win);
        }

        public virtual void OnPaylineGridFXClear()
        {
            gameUIHelper.HideLineWin();
        }

        // Spin按钮点击事件
        public virtual void OnSpinButtonClick()
        {
            slotAudios.Play_spin_click();

            DecideSpinBehaviour();
        }

        /// <summary>
        /// While idle, a press with too few coins raises LackCoins and drops auto mode to manual,
        /// so the auto loop stops. In any other state the press asks for a manual stop.
        /// </summary>
        public void DecideSpinBehaviour()
        {
            if (spinState == SpinState.Idle)
            {
                if (LeakCoinsToSpin())
                {
                    GameEvents.LackCoins();
                    if (spinMode == SpinMode.Auto)
                    {
                        SetSpinMode(SpinMode.Manual);
                    }
                }
                else
                {
                    TurnMachine();
                }
            }
            else
            {
                ManualStopMachine();
            }
        }

        // Spin按钮长按时间
        public virtual void OnSpinButtonLongPress()
        {
            // A long press toggles the mode; switching into auto while idle starts a spin at once.
            if (spinMode == SpinMode.Auto)
            {
                SetSpinMode(SpinMode.Manual);
            }
            else
            {
                SetSpinMode(SpinMode.Auto);
            }

            if (spinMode == SpinMode.Auto && spinState == SpinState.Idle)
            {
                if (LeakCoinsToSpin())
                {
                    GameEvents.LackCoins();
                    SetSpinMode(SpinMode.Manual);
                }
                else
                {
                    TurnMachine();
                }
            }
        }

        // 启动机器转动的流程
        public virtual void TurnMachine()
        {
            // Presses are ignored while a feature is being applied.
            if (spinFlow == SlotWorkFlow.ApplyFeature
                || spinFlow == SlotWorkFlow.ApplySpinningFeature)
            {
                return;
            }

            if (spinFlow == SlotWorkFlow.ReadyForSpin)
            {
                manualEndSpin = false;
                manualEndSpined = false;
                symbols.RandomPickIndexes();
                // If the override returns false, the flow stays ReadyForSpin and nothing turns.
                bool allowSpin = OnTurnMachine();
                if (allowSpin)
                {
                    gameUIHelper.SetControalButton(false);
                    SetSlotWorkFlow(SlotWorkFlow.Spinning);
                    SetSpinState(SpinState.Spinning);
                    OnUpdateMachineWheels();
                    machineReels.TurnReels();
                    // The automatic end of the spin is scheduled after normalOneCellDuration times
                    // reel0_count; ManualStopMachine cancels this and schedules its own.
                    turnMachineCoroutine = DelayInvoke(SlotAnimationConfig.normalOneCellDuration * SlotAnimationConfig.reel0_count, OnEndSpin);
                }
            }
            else if (IsSkippingStep())
            {
                // CancelNextStep saves the current stage in workFlowCancelBuyUser before the
                // pending step runs, so DecideTurnActionEx can tell that the player skipped.
                CancelNextStep();
                nextFlowStep.Next();
            }
        }

        public virtual bool IsSkippingStep()
        {
            // These are the settlement stages whose delayed step a spin press may skip.
            return spinFlow == SlotWorkFlow.SettleWin || spinFlow == SlotWorkFlow.DecideMultiplyWheel || spinFlow == SlotWorkFlow.SettleBalance;
        }

        public virtual void ManualStopMachine()
        {
            if (manualEndSpin)
            {
                // 防止重复点击：急停
                return;
            }
            // Set before the timer is replaced, so a second press during the rest time is ignored
            // by the guard above.
            manualEndSpin = true;
            StopCoroutine(turnMachineCoroutine);
            // Remaining spin time is one cell per row, e.g. with ycount 3 and a 0.1 s cell,
            // OnEndSpinEx runs 0.3 s later.
            var restTime = ycount * SlotAnimationConfig.normalOneCellDuration;
            DelayInvoke(restTime, OnEndSpinEx);
        }

        protected void OnEndSpinEx()
        {
            OnEndSpin();
            // Set after OnEndSpin so that call still runs; any later OnEndSpin, which AbsSlotGame
            // guards on this flag, returns early.
            manualEndSpined = true;
        }

        public virtual void OnUpdateMachineWheels()
        {
        }

        // 流程：结算赢前应用游戏特征
        public virtual bool DecideApplyFeatureBeforeNormalSettleWin(Action nextStep)
        {
            return false;
        }

        /// <summary>
        /// The returned delay is passed to the win display as its minimum duration.
        /// </summary>
        public virtual float ShowFeatureAnimation()
        {
            return 0;
        }

        // 流程：结算赢（非特征阶段）
        public virtual float ShowNormalResultWithAnimation(long winCoins, bool showAllPaylineGrid, Action nextStep, float minDuration)
        {
            return ShowResultWithAnimation(winCoins, winCoins, showAllPaylineGrid, nextStep, minDuration, gameUIHelper.UpdateWin, OnWinDialogWinUpdate, DecideFreeTurn());
        }

        // 流程：结算赢（特征阶段）
        public virtual float ShowFeatureResultWithAnimation(long winCoins, long totalWinCoins, bool showAllPaylineGrid, Action nextStep, float minDuration)
        {
            // Shows the running total through UpdateWinTo and through an updater that offsets the
            // dialog value by the spin's own win.
            return ShowResultWithAnimation(winCoins, totalWinCoins, true, nextStep, minDuration, gameUIHelper.UpdateWinTo, GetFeatureWinDialogUpdater(totalWinCoins), DecideFreeTurn());
        }

        private float showResultAnimationDuration;

        public float ShowResultWithAnimation(long winCoins, long totalWinCoins, bool showAllPaylineGrid, Action nextStep, float minDuration, Action<long, float> update1, Action<long, string> update2, bool nextFreeTurn)
        {
            // With a win, payline animation starts first; a congratulate-sized win shows all lines
            // and then each one in turn.
            if (winCoins > 0)
            {
                DecidePaylineSymbolAnima(showAllPaylineGrid, winProcesser.IsCongradulateWin(winCoins, paylineBet.Total));
                showResultAnimationDuration = Mathf.Max(minDuration, 2f);
                if (winProcesser.IsHugWin(winCoins, paylineBet.Total))
                {
                    // Huge wins let the win dialog drive the displayed amount through update2; its
                    // returned duration is passed back.
                    return winProcesser.ProcessSettleWin(winCoins, paylineBet.Total, nextStep, minDuration, update2);
                }
                else
                {
                    var m = winProcesser.ProcessSettleWin(winCoins, paylineBet.Total, nextStep, minDuration, null);
                    // Smaller wins update the label directly with the total, animated over the
                    // duration the win processor returned.
                    update1.Invoke(totalWinCoins, m);
                    return m;
                }
            }
            else
            {
                // With no win the next step waits at least settle_0_win_next_delay and goes
                // through NextStep, so a press can skip it.
                showResultAnimationDuration = Mathf.Max(SlotAnimationConfig.settle_0_win_next_delay, minDuration);
                NextStep(showResultAnimationDuration, nextStep);
                return showResultAnimationDuration;
            }
        }

        public virtual void NormalDecideSwitchMode()
        {
            // A true return means an override has taken the flow; otherwise the win goes to the
            // multiplier and balance step.
            if (DecideFeatureWhenNormalDecideSwitchMode())
            {
                return;
            }
            DecideMultiplyWheel(userWinCoins);
        }

        public virtual bool DecideFeatureWhenNormalDecideSwitchMode()
        {
            return false;
        }

        // 获取最后一个停止滚动的循环
        public virtual int GetLastStopReel()
        {
            return machineReels.LastTurnReel;
        }

        public virtual bool DecideFreeTurn()
        {
            return false;
        }

        public virtual TurnDurationConfig CreateMachineReelTurnDurationConfig()
        {
            return new TurnDurationConfig(SlotAnimationConfig.normalOneCellDuration,
                SlotAnimationConfig.overTurnDuration,
                SlotAnimationConfig.overBackDuration);
        }

        // 可以为每个游戏创建：机器轮子滚动算法
        public virtual TurnReelDurationConfig CreateTurnDurationConfig()
        {
            // additional[i] is the cell duration times the extra cell count of reel i, e.g. 0.1 s
            // × 4 = 0.4 s. normal_reel_turn_additional therefore needs at least xcount entries.
            var tutn = new TurnReelDurationConfig();
            tutn.additional = new float[xcount];
            tutn.additionalCount = SlotAnimationConfig.feature_turn_additional_count;
            tutn.feature_additional = SlotAnimationConfig.normalOneCellDuration * SlotAnimationConfig.feature_turn_additional_count;
            for (int i = 0; i < xcount; ++i)
            {
                tutn.additional[i] = SlotAnimationConfig.normalOneCellDuration * SlotAnimationConfig.normal_reel_turn_additional[i];
            }
            return tutn;
        }

        public virtual Sprite[] GetSymbolSprites()
        {
            return symbolSprites;
        }

        public virtual void OnTurn1Complete(int x)
        {
            // Lets the symbols swap in the target symbols for reel x once its first turn is done.
            symbols.UpdateReelSymbolsForTurn(x);
        }

        public virtual void OnOutbackComplete(int x)
        {
            // Only the last reel to stop ends the spin; the state goes idle before the feature or
            // normal settlement starts.
            if (GetLastStopReel() == x)
            {
                SetSpinState(SpinState.Idle);
                SetSlotWorkFlow(SlotWorkFlow.Idel);
                if (IsFeatureFlow())
                {
                    OnFeatureFlow();
                }
                else
                {
                    if (DecideApplyFeatureBeforeNormalSettleWin(NormalSettleWin))
                    {
                        return;
                    }
                    NormalSettleWin();
                }
            }
        }

        public void SetSpinState(SpinState state)
        {
            this.spinState = state;
            // Every state or mode change refreshes the spin button through the subclass.
            UpdateSpinButton();
        }

        public void SetSpinMode(SpinMode mode)
        {
            this.spinMode = mode;
            UpdateSpinButton();
        }

        /// <summary>
        /// Each branch ends in SettleBalance; the wheel branches do so only from their callback. A
        /// wheel multiplier scales the win, e.g. 3 × 500 = 1500, and animates the label only when
        /// the multiplier is above 1. Any other action credits the win unchanged.
        /// </summary>
        private void DecideWinAction(string action, long win)
        {
            if (action == "small_pack_coins")
            {
                Mall.Instance.ShowSmallPackCoins(() =>
                {
                    addToBalance = win;
                    SettleBalance();
                });
            }
            else if (action == "small_multiplier_wheel")
            {
                SlotMenus.Current.ShowMultiplyWheel(win, MultiplyWheel.MultiplyWheelType.x10).multipilerCallback = (multiplier) =>
                {
                    addToBalance = multiplier * win;
                    if (multiplier > 1)
                    {
                        gameUIHelper.UpdateWinTo(addToBalance, 1f);
                    }
                    SettleBalance();
                };
            }
            else if (action == "high_multiplier_wheel")
            {
                SlotMenus.Current.ShowMultiplyWheel(win, MultiplyWheel.MultiplyWheelType.x30).multipilerCallback = (multiplier) =>
                {
                    addToBalance = multiplier * win;
                    if (multiplier > 1)
                    {
                        gameUIHelper.UpdateWinTo(addToBalance, 1f);
                    }
                    SettleBalance();
                };
            }
            else
            {
                addToBalance = win;
                SettleBalance();
            }
        }

        public virtual void DecideMultiplyWheel(long win)
        {
            SetSlotWorkFlow(SlotWorkFlow.DecideMultiplyWheel);
            gameUIHelper.UpdateWinTo(win);
            var behaviors = MonoSingleton<GameContext>.Instance.realisationStrategy.GetSpinWinActions(win, paylineBet.Total);
            StrategyAction.DebugLog(behaviors);
            // No strategy actions means the win is credited directly.
            if (behaviors == null || behaviors.Length == 0)
            {
                addToBalance = win;
                SettleBalance();
            }
            else
            {
                foreach (var behavior in behaviors)
                {
                    // each action settles the win: the first one decides it
                    DecideWinAction(behavior.content, win);
                    // Only the first action is applied, since each action settles the balance.
                    break;
                }
            }
        }

        #region action decide

        public virtual void DecideTurnAction()
        {
            SetSlotWorkFlow(SlotWorkFlow.ReadyForSpin);
            
            // In auto mode or before a free turn, the next spin waits for the current payline
            // effect to finish.
            if (spinMode == SpinMode.Auto || DecideFreeTurn())
            {
                if (paylineGridFX.ShowingAPayline())
                {
                    // 如果最后一个局的连线特效还在播放，那么必须先把他播放完毕
                    // 自动模式下：强制等待播放玩最后一个连线特效，然后开始下一个自动Spin
                    DLog.Log("DecideTurnWaitPaylineFX");
                    paylineGridFX.SetOnShowingALineComplete(DecideTurnActionEx);
                    return;
                }
            }

            DecideTurnActionEx();
        }

        private void DecideTurnActionEx()
        {
            // Set again because the effect-complete callback may arrive after other flow changes.
            SetSlotWorkFlow(SlotWorkFlow.ReadyForSpin);
            if (DecideFreeTurn())
            {
                // A free turn starts straight through TurnMachine and skips the coin check.
                TurnMachine();
            }
            else if (spinMode == SpinMode.Auto)
            {
                DecideSpinBehaviour();
            }
            else if (workFlowCancelBuyUser == SlotWorkFlow.SettleBalance)
            {
                DecideSpinBehaviour();
            }
            else if (workFlowCancelBuyUser == SlotWorkFlow.SettleWin && userWinCoins == 0)
            {
                DecideSpinBehaviour();
            }

            workFlowCancelBuyUser = SlotWorkFlow.ReadyForSpin;
        }

        public void AfterDoRtpj(bool show)
        {
            // The show argument is ignored; the flow always continues to the level-up check.
            DecideLevelUpReward();
        }

        /// <summary>
        /// Latched true by Bet when a bet raises the level; cleared once the reward dialog has been
        /// requested.
        /// </summary>
        protected bool showLevelUpReward;
        private void DecideLevelUpReward()
        {
            if (showLevelUpReward)
            {
                SlotMenus.Current.DecideLevelUpReward(DecideTurnAction);
                showLevelUpReward = false;
            }
            else
            {
                DecideTurnAction();
            }
        }

        public virtual void SettleBalance()
        {
            SetSlotWorkFlow(SlotWorkFlow.SettleBalance);
            // The bought-spin end is reported with the total bet and the credited amount even when
            // that amount is 0.
            SlotMachineScrop.OnBoughtSpinEnd(paylineBet.Total, addToBalance);
            gameUIHelper.SetControalButton(true);
            if (addToBalance > 0)
            {
                MonoSingleton<GameContext>.Instance.UpdateCoins(addToBalance);
                gameUIHelper.TrySyncTournament(addToBalance);
                // Huge credited wins go through AccessRtpj before the level-up step; smaller ones
                // wait 2 s through the skippable NextStep.
                if (winProcesser.IsHugWin(addToBalance, paylineBet.Total))
                {
                    AccessRtpj.DecideRtpj(AfterDoRtpj);
                }
                else
                {
                    NextStep(2, DecideLevelUpReward);
                }
            }
            else
            {
                DecideLevelUpReward();
            }

            // Runs right away, before any of the delayed continuations above.
            GameData.Instance.IncSpin();
            MonoSingleton<GameContext>.Instance.rtpStrategy.UpdateRtp();
        }

        protected virtual void DecidePaylineSymbolAnima(bool all, bool thenOneByOne)
        {
            if (all)
            {
                // thenOneByOne adds a per-line duration after showing all lines; with all false,
                // lines are shown in order only.
                if (thenOneByOne)
                {
                    paylineGridFX.ShowAll(GetNowPaylines(), SlotAnimationConfig.one_payline_gird_duration);
                }
                else
                {
                    paylineGridFX.ShowAll(GetNowPaylines());
                }
            }
            else
            {
                paylineGridFX.ShowOrdered(GetNowPaylines(), SlotAnimationConfig.one_payline_gird_duration);
            }
        }

        protected void SetSlotWorkFlow(SlotWorkFlow flow)
        {
            spinFlow = flow;
            if (flow == SlotWorkFlow.Spinning)
            {
                gameUIHelper.ShowSpinningReelBottomTip();
                if (null != turnTip)
                {
                    turnTip.ShowThenNext();
                }
            }
            else if (flow == SlotWorkFlow.Idel)
            {
                if (null != turnTip)
                {
                    turnTip.Hide();
                }
                // Called on entering Idel, which OnOutbackComplete does once the last reel stops.
                SlotMachineScrop.QuickEndSpin(manualEndSpin);
            }
            else if (flow == SlotWorkFlow.SettleWin)
            {
                UpdateSpinButton();
            }
            else if (flow == SlotWorkFlow.ReadyForSpin)
            {
                gameUIHelper.ShowIdleReelBottomTip();
            }
        }

        protected void NextStep(float delay, Action action)
        {
            // The delayed coroutine and its action are stored together so CancelNextStep can
            // cancel them and TurnMachine can call Next early.
            nextFlowStep.nextStep = DelayInvoke(delay, nextFlowStep.Next);
            nextFlowStep.action = action;
        }

        protected void CancelNextStep()
        {
            workFlowCancelBuyUser = spinFlow;
            nextFlowStep.Cancel(this);
        }
        #endregion

        protected void OnWinDialogWinUpdate(long win, string text)
        {
            gameUIHelper.UpdateWin(win);
        }

        public Action<long, string> GetFeatureWinDialogUpdater(long totalWin)
        {
            // The total is kept in a field because the returned updater reads it later, when the
            // dialog ticks.
            featureTotalTempStaus = totalWin;
            return OnWinDialogWinUpdateForFeature;
        }

        public void OnWinDialogWinUpdateForFeature(long win, string text)
        {
            // The total minus this spin's win, plus the dialog's current value; e.g. 1000 − 200 +
            // 150 shows 950 while counting.
            gameUIHelper.UpdateWinTo(featureTotalTempStaus - userWinCoins + win);
        }

        #region shared
        public long ComputeUserWin(int totalOdds, int multipiler = 1)
        {
            // e.g. 12 odds × 50 per line × multiplier 2 = 1200 coins.
            return totalOdds * paylineBet.OneLineBet * multipiler;
        }

        protected RtpStrategy LoadRtpStrategy()
        {
            return MonoSingleton<GameContext>.Instance.rtpStrategy;
        }

        protected void Bet()
        {
            // The level is read before PlayerBet, so a level-up caused by this bet can be
            // detected.
            int level = GameData.Instance.Level;
            MonoSingleton<GameContext>.Instance.PlayerBet(paylineBet.Total);
            if (!showLevelUpReward)
            {
                // Once set, the flag stays true until DecideLevelUpReward clears it.
                showLevelUpReward = level != GameData.Instance.Level;
            }
            SlotMachineScrop.OnBoughtSpinBegin(spinMode, paylineBet.Total);
            Debug.LogWarning("Bet================showLevelUpReward: " + showLevelUpReward);
        }
        #endregion

        public virtual int GetMultiplier()
        {
            return 1;
        }

        public virtual SymbolGrid CreateSymbolGrid()
        {
            var grid = new SymbolGrid();
            // Built from the current symbols with xcount columns and ycount rows.
            grid.Setup(symbols.GetSymbols(), xcount, ycount);
            return grid;
        }

        public virtual bool IsAdditionalFeatureTurn(int x)
        {
            return false;
        }

        public virtual int GetFeatureSymbolCount(int x)
        {
            return 0;
        }

        public void DecideEndReelBehaviour(int x)
        {
            // When reel x stops, this decides how reel x + 1 ends; the last reel schedules
            // nothing.
            if (x < xcount - 1)
            {
                if (IsAdditionalFeatureTurn(x + 1))
                {
                    slotAudios.Play_reel_expecting_stop(GetFeatureSymbolCount(x + 1));
                    bonusFX.Show(x + 1, true);
                    // A reel expecting a feature gets the longer feature time, a sound scaled by
                    // the feature symbol count, and bonusFX.
                    machineReels.EndReel(x + 1, turnConfig.feature_additional);
                }
                else if (manualEndSpin)
                {
                    // A manual stop ends the next reel without extra time.
                    machineReels.EndReel(x + 1);
                }
                else
                {
                    machineReels.EndReel(x + 1, turnConfig.additional[x + 1]);
                }
            }
        }

        public abstract EvdeNor.SlotsGameType GetGameType();

        // 当即将轮子循环鼓悬停之前：游戏逻辑可以立即的进行：图标替换。主要是因为无论是普通的中奖符号（SCATTER,WILD）还是特征图标：他们的震荡悬停动画都比较复杂，因此，不可能方フ依赖这个安排
        public abstract void OnLoopTurnComplete(int x);

        // 获取百搭连线
        public abstract List<WildPaylineFeature> GetNowPaylines();

        public virtual void Dev_RandomCell()
        {
        }
    }
}
