/*
 * Drives the Leprechaun machine: loading config and reel sets, starting each spin, choosing reel
 * strips per result type, and settling free-spin and respin wins. Each spin creates a
 * LeprechaunResult that is linked to the previous one only while a feature continues, and a bet is
 * placed only for unlinked spins. Settle steps recompute the result and add the win to a running
 * feature total, then hand over to a decide step. That step either plays wild column effects and
 * waits for their completion callback before the next turn, or ends the feature. Wild and scatter
 * cells are kept out of payline effects and get their own symbol animations.
 */
using System.Collections.Generic;
using slot.Leprechaun;
using slotgame.toolkit;
using EvdeNor;
using EvdeNor.SlotConfig;
using slotgame.toolkit.line;

namespace slot.Leprechaun
{
    public class LeprechaunScrop: ReSpinFreeSpinSlotScrop<LeprechaunResult>, PaylineFXExclude
    {
        public LeprechaupSlotEffect slotFX;

        public CheapGridCellLayout wildAnimation;
        public CheapGridCellLayout scatterAnimation;

        /// <summary>
        /// Built in OnInitialize and passed to every result by CreateEmpty, so OnInitialize must
        /// run before the first spin.
        /// </summary>
        private LeprechaunSlotConfig slotConfig;

        //services

        public override SlotsGameType GetGameType()
        {
            return SlotsGameType.Leprechaun;
        }

        /// <summary>
        /// Parses the config text asset named after the game type and builds the wheel picker with
        /// the loaded RTP strategy. It also registers this object so payline effects consult
        /// Exclude.
        /// </summary>
        public override void OnInitialize()
        {
            slotConfig = new LeprechaunSlotConfig();

            var lockWheelDoc = UnityEngine.Resources.Load<UnityEngine.TextAsset>(ResReslover.ResolveRes("Configs/" + GetGameType()));
            slotConfig.From(lockWheelDoc.text);
            wheelsPicker = new PowerfulWheelsPicker<PowerfulWheels>(slotConfig.allWheels, LoadRtpStrategy());
            initialSlotConfig = slotConfig;
            initialBaseWheels = wheelsPicker.BaseWheel;

            paylineGridFX.paylineFXExclude = this;
        }

        /// <summary>
        /// Runs as reel x stops. In a respin it plays the plain stop sound. On the last reel, when
        /// a free spin may still trigger, it plays nothing. A scatter on reel 0 gets the scatter
        /// sound, and any other stop gets the plain sound. Every reel but the last then schedules
        /// the next reel's stop.
        /// </summary>
        public override void OnLoopTurnComplete(int x)
        {
            bonusFX.Show(x, false);
            nowResult.symbolGrid.Refind();
            if (nowResult.IsReSpinResult())
            {
                slotAudios.Play_reel_stop();
            }
            else if (nowResult.NextMayEmitFreeSpin(x - 1))
            {
                //do nothing
            }
            else if (x == 0 && nowResult.ComputeSymbolCountIn(slotConfig.Scatter, x) > 0)
            {
                slotAudios.Play_scatter_stop(1);
            }
            else
            {
                slotAudios.Play_reel_stop();
            }
            if (x < xcount - 1)
            {
                bool nextTurnIsFeatureTurn = false; //以此来判断是否需要保持 turnspeed 不变
                if (!nowResult.IsReSpinResult())
                {
                    var reelIndex = machineReels.NextTurningReel(x);
                    // Only the last reel can become a feature turn, and only if its column is not
                    // already all wild. It then plays the expecting sound, shows the bonus effect
                    // and spins for feature_additional.
                    if(x + 1 == xcount - 1 && nowResult.NextMayEmitFreeSpin(x))
                    {
                        if (SymbolFeature.Count(slotConfig.Wild, nowResult.symbolGrid, xcount - 1) != 3)
                        {
                            slotAudios.Play_reel_expecting_stop(
                            symbols.GetFeatureSymbolCount(x + 1, turnConfig.additionalCount,
                                                          slotConfig.Scatter));
                            bonusFX.Show(reelIndex, true);
                            nextTurnIsFeatureTurn = true;
                        }
                    }
                }

                if (!nextTurnIsFeatureTurn)
                {
                    // After a manual stop, the next reel ends without extra turns; otherwise it
                    // uses that reel's additional count.
                    if (manualEndSpin)
                    {
                        machineReels.EndTurnFirstLoopTurning(x + 1);
                    }
                    else
                    {
                        machineReels.EndTurnFirstLoopTurning(x + 1, turnConfig.additional[x + 1]);
                    }
                }
                else
                {
                    machineReels.EndTurnFirstLoopTurning(x + 1, turnConfig.feature_additional);
                }
            }
        }

        /// <summary>
        /// True only for the last reel of a non-respin spin when NextMayEmitFreeSpin(xcount - 2)
        /// holds.
        /// </summary>
        public override bool IsAdditionalFeatureTurn(int x)
        {
            if (!nowResult.IsReSpinResult() && x == xcount - 1 && nowResult.NextMayEmitFreeSpin(x - 1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears wild column effects when a wild respin in free spins or a streak chain has just
        /// ended. It then creates the new result and links it only if the finished one asked for
        /// another free spin or respin. Only unlinked spins reset the win display and place a bet.
        /// </summary>
        public override bool OnTurnMachine()
        {
            ClearPaylineAndSymbolAnima();
            if (nowResult != null)
            {
                if(nowResult.IsFreeSpinResult())
                {
                    if(nowResult.previous.isStartReSpinInFreeSpin && !nowResult.isStartReSpinInFreeSpin)
                    {
                        slotFX.Clear();
                    }
                }

                if (nowResult.IsReSpinResult() && !nowResult.IsNextReSpin())
                {
                    slotFX.Clear();
                }
            }

            // Kept so IsFeatureFlow and OnFeatureFlow can route this spin's settle step.
            previousResult = nowResult;
            nowResult = CreateEmpty();
            if (previousResult != null)
            {
                if (previousResult.IsNextFreeSpin() || previousResult.IsNextReSpin())
                {
                    nowResult.previous = previousResult;
                }
            }

            if (!nowResult.IsFreeSpinResult() && !nowResult.IsReSpinResult())
            {
                gameUIHelper.UpdateWin(0, 0);
            }

            if (previousResult == null || (previousResult != null && !previousResult.IsNextFreeSpin() && !previousResult.IsNextReSpin()))
            {
                Bet();
            }

            if (nowResult.IsFreeSpinResult())
            {
                // Shows the remaining count as the previous count minus this spin; 5 left before
                // shows 4.
                gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeFreeSpinedCount(),previousResult.freeSpinRemainCount - 1);
            }
            return true;
        }

        /// <summary>
        /// Must run after OnTurnMachine has linked nowResult. A free spin right after a wild-respin
        /// trigger uses the respin wheel, other free spins use the free-spin wheel, streak respins
        /// use the wild-streak wheel, and everything else uses the base wheel.
        /// </summary>
        public override void OnUpdateMachineWheels()
        {
            if (nowResult.previous == null)
            {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
            else if (nowResult.IsFreeSpinResult())
            {
                if (nowResult.previous.isStartReSpinInFreeSpin)
                {
                    symbols.SetWheels(wheelsPicker.ReSpinWheel);
                }
                else
                {
                    symbols.SetWheels(wheelsPicker.FreeSpinWheel);
                }
            }
            else if (nowResult.IsReSpinResult())
            {
                symbols.SetWheels(wheelsPicker.WildStreakWheel);
            }
            else
            {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
        }

        /// <summary>
        /// Starts a spin only from Init. In later states it can only skip ahead a skippable step,
        /// and it does nothing while a feature is being applied.
        /// </summary>
        public override void TurnMachine()
        {
            if (spinFlow == SlotWorkFlow.ApplyFeature ||
                spinFlow == SlotWorkFlow.ApplySpinningFeature)
            {
                return;
            }

            if (spinFlow == SlotWorkFlow.Init)
            {
                manualEndSpin = false;
                manualEndSpined = false;
                symbols.RandomPickIndexes();

                // Captured before OnTurnMachine replaces nowResult, because the finished spin
                // decides which reels turn.
                LeprechaunResult forCutScene = nowResult;
                if (OnTurnMachine())
                {
                    gameUIHelper.SetControalButton(false);
                    this.SetSlotWorkFlow(SlotWorkFlow.Spinning);
                    SetSpinState(SpinState.Spinning);

                    this.OnUpdateMachineWheels();
                    if(forCutScene == null)
                    {
                        machineReels.TurnReels();
                    }
                    else if( 
                         (forCutScene.IsNextFreeSpin() && forCutScene.isStartReSpinInFreeSpin) || //re transform
                         forCutScene.IsNextReSpin())
                    {
                        // When the next spin holds wild columns, those columns stay still and only
                        // the other reels turn.
                        forCutScene.symbolGrid.Refind();
                        var allWildColumns = forCutScene.GetAllWildColumnXes();
                        for(int i=0;i<xcount;i++)
                        {
                            if(!allWildColumns.Contains(i))
                            {
                                machineReels.TurnReel(i);
                            }
                        }
                    }
                    else
                    {
                        machineReels.TurnReels();
                    }

                    turnMachineCoroutine = DelayInvoke(SlotAnimationConfig.normalOneCellDuration *
                                                        SlotAnimationConfig.reel0_count, OnEndSpin);
                }
            }
            else
            {
                if (IsSkippingStep())
                {
                    CancelNextStep();
                    nextFlowStep.Next();
                }
            }
        }

        //result

        public override LeprechaunResult CreateEmpty()
        {
            // previous stays null here; OnTurnMachine sets it.
            return new LeprechaunResult()
            {
                slotConfig = slotConfig,
                symbolGrid = CreateSymbolGrid(),
            };
        }

        //cut-scene 

        public override bool DecideFeatureWhenNormalDecideSwitchMode()
        {
            // Free spins start after the dialog closes. The base win seeds freeSpinTotal, and the
            // bottom bar counts the current spin as spin 1.
            if (nowResult.isStartFreeSpin)
            {
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                freeSpinTotal = userWinCoins;
                gameUIHelper.StartFreeSpin.Show(nowResult.freeSpinRemainCount, () =>
                {
                    slotFX.ShowStartFreeSpinEffects();

                    gameUIHelper.UseBottomUI(1);
                    gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal, 0);
                    gameUIHelper.UpdateFreeSpinBottomRemainAndCount(1, nowResult.freeSpinRemainCount - 1);

                    DecideTurnAction();
                });
                return true;
            }
            else if (nowResult.isStartReSpin)
            {
                // The base win seeds respinTotal, and the last column's wild effect plays; its
                // completion callback starts the next turn.
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                respinTotal = userWinCoins;
                ClearPaylineAndSymbolAnima();
                gameUIHelper.UpdateUiForStartWildStreak();

                slotFX.onWildStreakColumnComplete = (x) =>
                {
                    DecideTurnAction();
                };
                slotFX.ShowWildStreakEffect(xcount - 1);
                return true;
            }

            return base.DecideFeatureWhenNormalDecideSwitchMode();
        }

        public override float ShowFeatureAnimation()
        {
            // Plays the scatter animation and returns its length as the wait time when free spins
            // start or retrigger.
            if (nowResult.isStartFreeSpin ||
                    nowResult.isEmitFreeSpinInFreeSpin)
            {
                slotAudios.Play_leprechaun_freespin_got();
                StartScatterAnima();
                return SlotAnimationConfig.bonus_animation_duration;
            }

            return base.ShowFeatureAnimation();
        }

        /// <summary>
        /// Recomputes the result on the stopped grid and adds the payout to respinTotal before
        /// ReSpin_DecideSwitchMode runs. The previous total stays shown while respins continue or
        /// in auto mode.
        /// </summary>
        public void ReSpin_SettleWin()
        {
            nowResult.symbolGrid.Refind(); 
            nowResult.ComputeFinal();
            spinFlow = SlotWorkFlow.SettleWin;
            userWinCoins = ComputeUserWin(nowResult.totalOdds);
            respinTotal += userWinCoins;

            var showLastTotal = nowResult.IsNextReSpin() ||
                                SpinMode.Auto == spinMode;
            var duration = ShowFeatureResultWithAnimation(userWinCoins, respinTotal, showLastTotal, ReSpin_DecideSwitchMode, ShowFeatureAnimation());
        }

        /// <summary>
        /// While the streak continues, the column left of the leftmost all-wild column gets the
        /// wild effect and becomes wilds when it completes. With columns 3 and 4 wild, column 2 is
        /// filled. Otherwise controls return and the multiply wheel is decided on respinTotal.
        /// </summary>
        public void ReSpin_DecideSwitchMode()
        { 
            this.SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
            gameUIHelper.UpdateWinTo(respinTotal);

            if (nowResult.IsNextReSpin())
            {
                ClearPaylineAndSymbolAnima();
                var effectX = nowResult.GetFirstAllWildReelIndex() - 1;
                slotFX.onWildStreakColumnComplete = (x) =>
                {
                    SetReelAllWild(effectX);
                    DecideTurnAction();
                };
                slotFX.ShowWildStreakEffect(effectX);
            }
            else
            {
                gameUIHelper.SetControalButton(true);
                gameUIHelper.UpdateUiForEndWildStreak();
                DecideMultiplyWheel(respinTotal);
            }
        }

        /// <summary>
        /// Recomputes the result and adds the payout to freeSpinTotal. The last total also stays
        /// shown while the feature animation is awaited.
        /// </summary>
        public void FreeSpin_SettleWin()
        {
            nowResult.symbolGrid.Refind();
            nowResult.ComputeFinal();
            SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds);
            freeSpinTotal += userWinCoins;

            if (nowResult.isEmitFreeSpinInFreeSpin)
            {
                StartScatterAnima();
            }
            var waitFeatureAnima = ShowFeatureAnimation();
            var showLastTotal = nowResult.IsNextFreeSpin() ||
                                spinMode == SpinMode.Auto ||
                                waitFeatureAnima > 0f;
            var duration = ShowFeatureResultWithAnimation(userWinCoins, freeSpinTotal, showLastTotal, FreeSpin_DecideSwitchMode, waitFeatureAnima);
        }

        /// <summary>
        /// Removes the wild colouring when a wild respin has just been played and no new one
        /// follows. Then it does one of four things: ends free spins with the summary dialog, shows
        /// extra spins (starting a wild respin afterwards if one was triggered), starts a wild
        /// respin directly, or just turns again.
        /// </summary>
        public void FreeSpin_DecideSwitchMode()
        {
            this.SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
            gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);

            if (nowResult.previous.isStartReSpinInFreeSpin &&
                !nowResult.isStartReSpinInFreeSpin)
            {
                slotFX.ShowStartWildFreeSpinEffects(false);
                gameUIHelper.UpdateUiForEndWildReSpin();
            }
            if(!nowResult.IsNextFreeSpin())
            {
                slotAudios.Play_leprechaun_freespin_end();
                slotFX.ShowStartFreeSpinEffects(false);
                gameUIHelper.FreeSpinWinDialog.Show(freeSpinTotal, nowResult.ComputeFreeSpinedCount(), () =>
                {
                    gameUIHelper.UseNormalBottomUI();
                    DecideMultiplyWheel(freeSpinTotal);
                });
            }
            else if (nowResult.isEmitFreeSpinInFreeSpin)
            {
                gameUIHelper.MoreFreeSpin.Show(nowResult.rewardFreeSpinCount, () =>
                {
                    gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeFreeSpinedCount(),nowResult.freeSpinRemainCount);

                    if (nowResult.isStartReSpinInFreeSpin)
                    {
                        gameUIHelper.UpdateUiForStartWildReSpin();
                        slotFX.ShowStartWildFreeSpinEffects();
                        ClearPaylineAndSymbolAnima();
                        slotFX.onWildFreeSpinColumnComplete = onWildFreeSpinColumnComplete;
                        slotFX.ShowWildFreeSpinEffect(nowResult.FreeSpinReSpinWildColumns);
                    }
                    else
                    {
                        DecideTurnAction();
                    }
                });
            }
            else if (nowResult.isStartReSpinInFreeSpin)
            {
                gameUIHelper.UpdateUiForStartWildReSpin();
                slotFX.ShowStartWildFreeSpinEffects();
                ClearPaylineAndSymbolAnima();
                slotFX.onWildFreeSpinColumnComplete = onWildFreeSpinColumnComplete;
                slotFX.ShowWildFreeSpinEffect(nowResult.FreeSpinReSpinWildColumns);
            }
            else
            {
                DecideTurnAction();
            }
        }

        /// <summary>
        /// Turns each animated column into wilds. The next turn starts only when the callback for
        /// the last listed column arrives.
        /// </summary>
        void onWildFreeSpinColumnComplete(int x)
        {
            SetReelAllWild(x);
            var lastIdx = nowResult.FreeSpinReSpinWildColumns.Count - 1;
            var lastX = nowResult.FreeSpinReSpinWildColumns[lastIdx];
            if (x == lastX)
            {
                DecideTurnAction();
            }
        }

        /// <summary>
        /// Overwrites rows 0 to 2 of column x on the displayed reels with wilds.
        /// </summary>
        void SetReelAllWild(int x)
        {
            symbols.SetSymbol(x, 0, slotConfig.Wild);
            symbols.SetSymbol(x, 1, slotConfig.Wild);
            symbols.SetSymbol(x, 2, slotConfig.Wild);
        }

        /// <summary>
        /// Adds wild cell highlights after the base payline animation.
        /// </summary>
        protected override void DecidePaylineSymbolAnima(bool all,bool thenOneByOne)
        {
            base.DecidePaylineSymbolAnima(all,thenOneByOne);
            StartPaylineSymbolAnima();
        }

        void ClearPaylineAndSymbolAnima()
        {
            paylineGridFX.Clear();
            ClearSymbolAnima();
        }

        //symbol animation

        void StartPaylineSymbolAnima()
        {
            var symbolGird = symbols.GetSymbols();
            // Each wild cell on the paying part of a winning line is animated once, even when
            // several lines share it.
            List<CellCoordinate> listCoordinates = new List<CellCoordinate>();
            foreach (var f in nowResult.effectivePayline)
            {
                for (int x = 0; x < f.effectiveSymbolCount; x++)
                {
                    int xi = x;
                    int yi = f.payline[x];
                    Symbol sb = nowResult.symbolGrid[xi, yi];
                    if (sb == slotConfig.Wild)
                    {
                        var wit = new CellCoordinate(xi, yi);
                        if (!listCoordinates.Contains(wit))
                        {
                            listCoordinates.Add(wit);
                        }
                    }
                }
            }
            
            for (int i = 0; i < listCoordinates.Count; i++)
            {
                var item = listCoordinates[i];
                var x = item.x;
                var y = item.y;
                wildAnimation.ShowNew(x, y);
            }
        }

        void StartScatterAnima()
        {
            // Scatters are looked for only in columns 0 and 4, rows 0 to 2.
            foreach (var xi in new int[] { 0,4})
            {
                for (int yi = 0; yi < 3; yi++)
                {
                    Symbol sb = nowResult.symbolGrid[xi, yi];
                    if (sb == slotConfig.Scatter)
                    {
                        scatterAnimation.ShowNew(xi, yi);
                    }

                }
            }
        }

        void ClearSymbolAnima()
        {
            wildAnimation.Clear();
            scatterAnimation.Clear();
        }

        /// <summary>
        /// True when the finished spin asked for another free spin or respin. OnFeatureFlow then
        /// routes to the matching settle step, checking free spins first.
        /// </summary>
        public override bool IsFeatureFlow()
        {
            if (previousResult == null)
            {
                return false;
            }
            return previousResult.IsNextFreeSpin() || previousResult.IsNextReSpin();
        }

        public override void OnFeatureFlow()
        {
            if (previousResult.IsNextFreeSpin())
            {
                FreeSpin_SettleWin();
            }
            else if (previousResult.IsNextReSpin())
            {
                ReSpin_SettleWin();
            }
        }

        /// <summary>
        /// Payline effects skip a cell when its displayed symbol is wild or scatter.
        /// </summary>
        public bool Exclude(int x, int y)
        {
            var ds = symbols.GetSymbols();
            var symbol = ds.Pick(x, y).symbol;
            return symbol == slotConfig.Wild || symbol == slotConfig.Scatter;
        }
    }
}
