/*
 * Runs the Lucky Winnie machine: it loads the game config and wheel sets, reacts to each reel
 * stopping and each spin finishing, and steers the work flow between normal play, free spins and
 * re-spins. OnTurnMachine links a new result to the previous one only while a feature continues,
 * and OnUpdateMachineWheels picks the wheel set from that link. Free spins settle through
 * FreeSpin_DecideApplyFeature, FreeSpin_SettleWin and FreeSpin_DecideSwitchMode. Re-spins go
 * through ReSpin_DecideApplyFeature or ReSpin_SettleWin, then ReSpin_DecideSwitchMode.
 * ReelBackground, RespinFeature and FreeSpinFeature hold the visual state these steps update and
 * OnTurnMachine clears.
 */
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.UI;

namespace slot.LuckyWinnie {
    public class LuckyWinnieScrop : ReSpinFreeSpinSlotScrop<LuckyWinnieResult> {
        public Sprite normalReelBg;
        public Sprite featureReelBg;

        public Transform reelBgsTf;
        public Transform respinFeatureTf;
        public Transform freeSpinFeatureTf;
        public VinesAnimation vinesAnimation;

        private ReelBackground reelBg;
        private RespinFeature respinFeature;
        private FreeSpinFeature freespinFeature;

        private EvdeNor.SlotConfig.LuckyWinnieSlotConfig slotConfig;

        public override EvdeNor.SlotsGameType GetGameType() {
            return EvdeNor.SlotsGameType.LuckyWinnie;
        }

        /// <summary>
        /// Order matters here. The config must be parsed before the wheels picker is built from its
        /// allWheels, and the three feature helpers are bound to their scene transforms before any
        /// spin uses them.
        /// </summary>
        public override void OnInitialize() {
            slotConfig = new EvdeNor.SlotConfig.LuckyWinnieSlotConfig();
            TextAsset ta = Resources.Load<TextAsset>(EvdeNor.ResReslover.ResolveRes("Configs/" + GetGameType().ToString()));
            slotConfig.From(ta.text);
            wheelsPicker = new EvdeNor.SlotConfig.PowerfulWheelsPicker<EvdeNor.SlotConfig.PowerfulWheels>(slotConfig.allWheels, LoadRtpStrategy());
            initialSlotConfig = slotConfig;
            initialBaseWheels = wheelsPicker.BaseWheel;
            reelBg = new ReelBackground();
            reelBg.Setup(reelBgsTf, normalReelBg, featureReelBg);
            respinFeature = new RespinFeature();
            respinFeature.Setup(respinFeatureTf.gameObject);
            freespinFeature = new FreeSpinFeature();
            freespinFeature.Setup(freeSpinFeatureTf);
        }

        /// <summary>
        /// Called as reel x stops. It rescans the grid and plays the wild-stay sound for a wild
        /// that is new in a re-spin, or for any wild during free spins. It then picks a stop sound
        /// for the reel. Finally, it ends reel x + 1, with a longer delay when that reel could
        /// complete a free-spin or re-spin trigger.
        /// </summary>
        public override void OnLoopTurnComplete(int x) {
            bonusFX.Show(x, false);
            nowResult.symbolGrid.Refind();
            if (nowResult.ComputeSymbolCountIn(slotConfig.Wild, x) > 0) {
                if (nowResult.IsReSpinResult() && nowResult.IsNewWild(x)) {
                    GameContext.slotAudios.Play_dog_feature_wild_stay();
                }
                else if (nowResult.IsFreeSpinResult()) {
                    GameContext.slotAudios.Play_dog_feature_wild_stay();
                }
            }

            // A reel reached under free-spin anticipation plays no stop sound here. Otherwise, a
            // scatter on this reel decides between the scatter sound and the plain stop sound.
            if (nowResult.NextMayEmitFreeSpin(x - 1)) {
            }
            else if (nowResult.ComputeSymbolCountIn(slotConfig.Scatter, x) > 0) {
                if (x == 0)
                {
                    slotAudios.Play_scatter_stop(1);
                }
                else
                {
                    // The scatter sound plays only while free spins are still reachable, assuming
                    // each reel from x onward could add one scatter. For example, on 5 reels with
                    // x = 2 and one earlier scatter, 1 + (5 − 2) = 4 ≥ 3, so the sound for the
                    // second scatter plays.
                    int countBefore = nowResult.ComputeSymbolCountBefore(slotConfig.Scatter, x);
                    int plus = xcount - x;
                    int plusScatterCount = countBefore + plus;
                    if (plusScatterCount >= nowResult.MinFreeSpinScatterCount())
                    {
                        slotAudios.Play_scatter_stop(countBefore + 1);
                    }
                    else
                    {
                        slotAudios.Play_reel_stop();
                    }
                }
            }
            else {
                slotAudios.Play_reel_stop();
            }

            // The last reel has no successor to end. Anticipation is never shown during re-spins,
            // and free-spin anticipation takes priority over re-spin anticipation.
            if (x < xcount - 1) {
                bool fx = false;
                if (!nowResult.IsReSpinResult()) {
                    if (nowResult.NextMayEmitFreeSpin(x)) {
                        slotAudios.Play_reel_expecting_stop(symbols.GetFeatureSymbolCount(x + 1, turnConfig.additionalCount, slotConfig.Scatter));
                        bonusFX.Show(x + 1, true);
                        fx = true;
                    }
                    else if (nowResult.NextMayStartReSpin(x)) {
                        slotAudios.Play_reel_expecting_stop(symbols.GetFeatureSymbolCount(x + 1, turnConfig.additionalCount, slotConfig.Wild));
                        bonusFX.Show(x + 1, true);
                        fx = true;
                    }
                }

                // Reel x + 1 gets the feature delay under anticipation, EndReel's default after a
                // manual stop, and its own entry in turnConfig.additional otherwise.
                if (fx) {
                    machineReels.EndReel(x + 1, turnConfig.feature_additional);
                }
                else if (manualEndSpin) {
                    machineReels.EndReel(x + 1);
                }
                else {
                    machineReels.EndReel(x + 1, turnConfig.additional[x + 1]);
                }
            }
        }

        /// <summary>
        /// When the last reel stops in a re-spin that will not continue, reel 0 is ended again with
        /// a delay of 12 cell durations. When reel 0 then reports completion under the same
        /// conditions, the re-spin is settled. Other spins finish on the last reel and go to
        /// free-spin or normal settlement.
        /// </summary>
        public override void OnOutbackComplete(int x) {
            if (x == 0 && nowResult.IsReSpinResult() && !nowResult.IsNextReSpin()) {
                SetSpinState(EvdeNor.SpinState.Idle);
                SetSlotWorkFlow(SlotWorkFlow.Idel);
                ReSpin_SettleWin();
            }
            else if (x == xcount - 1) {
                if (nowResult.IsReSpinResult()) {
                    // The re-spin state is recomputed first so that the following IsNextReSpin
                    // check reflects this spin's wilds.
                    nowResult.ComputeResultForReSpin();
                    if (nowResult.IsNextReSpin()) {
                        ReSpin_DecideApplyFeature();
                    }
                    else {
                        reelBg.NormalBackground();
                        vinesAnimation.Hide();
                        machineReels.EndReel(0, EvdeNor.SlotAnimationConfig.normalOneCellDuration * 12);
                    }
                }
                else {
                    SetSpinState(EvdeNor.SpinState.Idle);
                    SetSlotWorkFlow(SlotWorkFlow.Idel);
                    if (nowResult.IsFreeSpinResult()) {
                        FreeSpin_DecideApplyFeature();
                    }
                    else {
                        NormalSettleWin();
                    }
                }
            }
        }

        public override bool IsFeatureFlow() {
            return nowResult.IsFreeSpinResult() || nowResult.IsReSpinResult();
        }

        public override void OnFeatureFlow() {
            if (nowResult.IsFreeSpinResult()) {
                FreeSpin_DecideApplyFeature();
            }
            else {
                ReSpin_SettleWin();
            }
        }

        /// <summary>
        /// Starting or retriggering free spins plays the award sound and reserves 2 s for it; any
        /// other case uses the base animation.
        /// </summary>
        public override float ShowFeatureAnimation() {
            if (nowResult.isStartFreeSpin || nowResult.isEmitFreeSpinInFreeSpin) {
                slotAudios.Play_common_freespin_got();
                return 2;
            }

            return base.ShowFeatureAnimation();
        }

        /// <summary>
        /// The wait before settling is the longest multiplier animation returned by ShowGrid. If no
        /// multiplier step plays, the wait is 0 and settlement happens at once. Opacity goes back
        /// to 1 after OnTurnMachine dimmed the overlay to 0.5 between free spins.
        /// </summary>
        public void FreeSpin_DecideApplyFeature() {
            SetSlotWorkFlow(SlotWorkFlow.ApplyFeature);
            freespinAnimation = 0;
            freespinAnimation = this.freespinFeature.ShowGrid(nowResult.symbolGrid, slotConfig.Wild);
            freespinFeature.StartTurnWildScatter(nowResult.symbolGrid, slotConfig.Scatter);
            freespinFeature.SetAlpha(1);
            if (freespinAnimation > 0) {
                DelayInvoke(freespinAnimation, FreeSpin_SettleWin);
            }
            else {
                FreeSpin_SettleWin();
            }
        }

        /// <summary>
        /// Marks this spin's wilds on the re-spin overlay and recomputes the result. Another
        /// re-spin is scheduled after the standard delay; otherwise the run is settled.
        /// </summary>
        public void ReSpin_DecideApplyFeature() {
            SetSlotWorkFlow(SlotWorkFlow.ApplyFeature);
            this.respinFeature.ShowGrid(nowResult.symbolGrid, slotConfig.Wild);
            nowResult.symbolGrid.Refind();
            nowResult.ComputeFinal();
            if (nowResult.IsNextReSpin()) {
                NextStep(EvdeNor.SlotAnimationConfig.settle_0_win_next_delay, DecideTurnAction);
            }
            else {
                ReSpin_SettleWin();
            }
        }

        /// <summary>
        /// Recomputes the result before paying so totalOdds match the current grid. The win is
        /// added to respinTotal, and play continues on its own while another re-spin follows or in
        /// auto mode.
        /// </summary>
        public void ReSpin_SettleWin() {
            nowResult.symbolGrid.Refind();
            nowResult.ComputeFinal();
            SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds);
            respinTotal += userWinCoins;
            var auto = nowResult.IsNextReSpin() || EvdeNor.SpinMode.Auto == spinMode;
            float rollingDuration = ShowFeatureResultWithAnimation(userWinCoins, respinTotal, auto, ReSpin_DecideSwitchMode, ShowFeatureAnimation());
        }

        /// <summary>
        /// Follows the same pattern as re-spin settlement, but adds to freeSpinTotal and continues
        /// to FreeSpin_DecideSwitchMode.
        /// </summary>
        public void FreeSpin_SettleWin() {
            nowResult.symbolGrid.Refind();
            nowResult.ComputeFinal();
            SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds);
            freeSpinTotal += userWinCoins;
            var auto = nowResult.IsNextFreeSpin() || EvdeNor.SpinMode.Auto == spinMode;
            float rollingDuration = ShowFeatureResultWithAnimation(userWinCoins, freeSpinTotal, auto, FreeSpin_DecideSwitchMode, ShowFeatureAnimation());
        }

        public void ReSpin_DecideSwitchMode() {
            SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
            gameUIHelper.UpdateWinTo(respinTotal);
            DecideMultiplyWheel(respinTotal);
        }

        /// <summary>
        /// When no free spin follows, the end dialog shows freeSpinTotal and the chain length minus
        /// one, then restores the normal background and bottom UI. A retrigger first shows the
        /// number of added spins. Otherwise the next free spin starts directly.
        /// </summary>
        public void FreeSpin_DecideSwitchMode() {
            SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
            gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);
            if (!nowResult.IsNextFreeSpin()) {
                slotAudios.Play_common_freespin_end();
                gameUIHelper.FreeSpinWinDialog.Show(freeSpinTotal, nowResult.ComputeResultChainLength() - 1, () => {
                    reelBg.NormalBackground();
                    gameUIHelper.UseNormalBottomUI();
                    DecideMultiplyWheel(freeSpinTotal);
                });
            }
            else if (nowResult.isEmitFreeSpinInFreeSpin) {
                gameUIHelper.MoreFreeSpin.Show(nowResult.rewardFreeSpinCount, () => { DecideTurnAction(); });
            }
            else {
                DecideTurnAction();
            }
        }

        /// <summary>
        /// Starts a feature after a normal spin. The triggering spin's win seeds freeSpinTotal or
        /// respinTotal, so it counts toward the feature total. Free spins take priority when both
        /// start. The free-spin counter starts at spin 1, with the remaining count minus one.
        /// </summary>
        public override bool DecideFeatureWhenNormalDecideSwitchMode() {
            if (nowResult.isStartFreeSpin) {
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                freeSpinTotal = userWinCoins;
                gameUIHelper.StartFreeSpin.Show(nowResult.freeSpinRemainCount, () => {
                    gameUIHelper.UseBottomUI(1);
                    gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);
                    gameUIHelper.UpdateFreeSpinBottomRemainAndCount(1, nowResult.freeSpinRemainCount - 1);
                    reelBg.FeatureBackground();
                    DecideTurnAction();
                });
                return true;
            }

            if (nowResult.isStartReSpin) {
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                respinTotal = userWinCoins;
                vinesAnimation.Show();
                reelBg.FeatureBackground();
                respinFeature.ShowGrid(nowResult.symbolGrid, slotConfig.Wild);
                NextStep(1, DecideTurnAction);
                return true;
            }

            return base.DecideFeatureWhenNormalDecideSwitchMode();
        }

        /// <summary>
        /// Rotates results. The new result is linked to the previous one only while a feature
        /// continues. A finished run's overlays are cleared, and free-spin overlays are dimmed to
        /// 0.5 between free spins. A bet is taken only for spins that do not continue a feature.
        /// </summary>
        public override bool OnTurnMachine() {
            paylineGridFX.Clear();
            previousResult = nowResult;
            nowResult = CreateEmpty();
            if (previousResult != null) {
                if (previousResult.IsNextFreeSpin() || previousResult.IsNextReSpin()) {
                    nowResult.previous = previousResult;
                }

                if (previousResult.IsReSpinResult() && !previousResult.IsNextReSpin()) {
                    respinFeature.Clear();
                }

                if (previousResult.IsFreeSpinResult()) {
                    freespinFeature.StopTurnWildScatter();
                    if (previousResult.IsNextFreeSpin()) {
                        freespinFeature.SetAlpha(0.5f);
                    }
                    else {
                        freespinFeature.Clear();
                    }
                }
            }

            if (!nowResult.IsFreeSpinResult() && !nowResult.IsReSpinResult()) {
                gameUIHelper.UpdateWin(0);
            }

            if (previousResult == null || previousResult != null && !previousResult.IsNextFreeSpin() && !previousResult.IsNextReSpin()) {
                Bet();
            }

            if (nowResult.IsFreeSpinResult()) {
                gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeResultChainLength() - 1, previousResult.freeSpinRemainCount - 1);
            }
            return true;
        }

        /// <summary>
        /// A result with no predecessor uses the base wheel; a chained result uses the free-spin or
        /// re-spin wheel set that matches its kind, and the base wheel otherwise.
        /// </summary>
        public override void OnUpdateMachineWheels() {
            if (nowResult.previous == null) {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
            else if (nowResult.IsFreeSpinResult()) {
                symbols.SetWheels(wheelsPicker.FreeSpinWheel);
            }
            else if (nowResult.IsReSpinResult()) {
                symbols.SetWheels(wheelsPicker.ReSpinWheel);
            }
            else {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
        }

        /// <summary>
        /// A repeated manual stop is ignored. During a continuing re-spin, the stop request is
        /// passed 1 rather than 0. Otherwise the grid is rescanned first, and the request is
        /// dropped when the first still-turning reel is in an additional feature turn.
        /// </summary>
        public override void OnEndSpin() {
            if (manualEndSpined) {
                return;
            }

            if (previousResult != null && previousResult.IsNextReSpin()) {
                machineReels.EndTurnFirstLoopTurning(1);
            }
            else {
                int firstLoopTurnningReel = machineReels.GetFirstLoopTurnningReel();
                nowResult.symbolGrid.Refind();
                if (IsAdditionalFeatureTurn(firstLoopTurnningReel)) {
                    return;
                }

                machineReels.EndTurnFirstLoopTurning(0);
            }
        }

        /// <summary>
        /// Each new result shares this machine's parsed config and gets a fresh symbol grid.
        /// </summary>
        public override LuckyWinnieResult CreateEmpty() {
            return new LuckyWinnieResult() {
                slotConfig = slotConfig,
                symbolGrid = CreateSymbolGrid()
            };
        }
    }
}
