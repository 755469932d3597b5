/*
 * Drives the game's spin flow on top of the shared slot base class. It loads the config and reel
 * sets, creates a result for each spin, and chains results while free spins remain. Every
 * base-game settlement records the bet into the fire-collection meter, and when the meter fills, a
 * settle dialog pays its reward. Three scatters open a dialog offering 16, 8 or 4 free spins, with
 * one, two or three temporary wild symbols. During free spins, FreeSpinWildFeature marks those
 * symbols and this class turns them into wilds before ComputeFinal settles the spin.
 */
namespace slot.DuradianTreasure
{
    using UnityEngine;
    using slotgame.toolkit;
    using EvdeNor;
	using EvdeNor.SlotConfig;
    using UnityEngine.UI;
    using VeldaTix.Framework;
		
    public class GuardianTreasureScrop : AbsPreviousResultSlotGame<GuardianTreasureResult>
    {
        protected PowerfulWheelsPicker<PowerfulWheels> wheelsPicker;
		GuardianTreasureSlotConfig slotConfig;
        protected float freespinAnimation;

        /// <summary>
        /// Running total of coins won across a free-spin sequence, seeded with the win of the spin
        /// that triggered it.
        /// </summary>
        protected long freeSpinTotal;

        public ProgressBar collectProgress;
        public Text collectProgressText;
        public Text rewardCoins;
        public Transform freeSpinWildFeatureTf;
        FreeSpinWildFeature freeSpinWildFeature;
        CollectFireFeature collectFireFeature = new CollectFireFeature();
        public GameObject collectFire;
        public GameObject collectFireEyes;

        /// <summary>
        /// Persists the meter when the object is destroyed, so progress survives leaving the game.
        /// </summary>
        void OnDestroy()
        {
            collectFireFeature.Save();
        }

        public override SlotsGameType GetGameType()
        {
            return SlotsGameType.GuardianTreasure;
        }

        public override void OnInitialize()
        {
            this.slotConfig = new GuardianTreasureSlotConfig();
			var text = Resources.Load<TextAsset>(EvdeNor.ResReslover.ResolveRes("Configs/" + GetGameType().ToString()));
			slotConfig.From(text.text);
            this.wheelsPicker = new PowerfulWheelsPicker<PowerfulWheels>(slotConfig.allWheels, LoadRtpStrategy());
            this.initialSlotConfig = slotConfig;
            this.initialBaseWheels = wheelsPicker.BaseWheel;
            // Restore must come before UpdateCollectProgress so the UI shows the saved progress
            // and reward.
            collectFireFeature.Restore();
            UpdateCollectProgress();
            freeSpinWildFeature = new FreeSpinWildFeature(this, freeSpinWildFeatureTf);
            // Each free spin is settled from this callback, so FreeSpin_SettleWin runs only after
            // the wild overlays have shown.
            freeSpinWildFeature.onAnimationComplete = FreeSpin_SettleWin;
            freeSpinWildFeature.slotResource = slotResources;
        }

        void UpdateCollectProgress()
        {
            collectProgress.SetProgress(collectFireFeature.GetProgress());
            collectProgressText.text = collectFireFeature.GetProgressText();
            rewardCoins.text = collectFireFeature.GetReward().ToString("N0");
        }

        public override float ShowFeatureAnimation()
        {
            if(nowResult.isStartFreeSpin || nowResult.isEmitFreeSpinInFreeSpin)
            {
                slotAudios.Play_common_freespin_got(true);
                return 2;
            }
            return base.ShowFeatureAnimation();
        }

        public override bool DecideFeatureWhenNormalDecideSwitchMode()
        {
            // If one spin both starts free spins and fills the meter, only the free-spin choice
            // dialog opens here.
            if(nowResult.isStartFreeSpin)
            {
                this.SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                // The free-spin running total starts from the trigger spin's win.
                freeSpinTotal = userWinCoins;

                string assetPath = "Assets/_Slots/GuardianTreasure/Prefab/GuardianDecideFreeSpin.prefab";
                GameObject obj = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(SlotsGameType.GuardianTreasure), SlotMenus.Current.transform, assetPath);
                var dialog = new DecideFreeSpinDialog(obj);
                dialog.onItemClick = this.OnDecideFreeSpin;
                dialog.Setup();
                return true;
            }
            if(collectFireFeature.CollectOver())
            {
                this.SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
                this.SetSlotWorkFlow(SlotWorkFlow.ApplyFeature);
                string assetPath = "Assets/_Slots/GuardianTreasure/Prefab/GuardianSettleCollect.prefab";
                GameObject obj = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(SlotsGameType.GuardianTreasure), SlotMenus.Current.transform, assetPath);
                // The dialog wires its own buttons and callbacks in its constructor; play resumes
                // in OnSettleCollectHide once it hides.
                var dialog = new SettleCollectDialog(obj, collectFireFeature.GetReward(), this.OnCollectDialogValueUpdate, this.OnSettleCollectHide);
                return true;
            }
            return base.DecideFeatureWhenNormalDecideSwitchMode();
        }

        void OnSettleCollectHide()
        {
            // The reward must be read before Clear empties the bet list, because GetReward returns
            // 0 on an empty list.
            userWinCoins += collectFireFeature.GetReward();
            DecideMultiplyWheel(userWinCoins);
            collectFireFeature.Clear();
            UpdateCollectProgress();
        }

        void OnCollectDialogValueUpdate(long coins, string text)
        {
            // Shows the dialog's counting value added on top of the win already held for this
            // spin.
            this.gameUIHelper.UpdateWin(coins + userWinCoins, 0);
        }

        void OnDecideFreeSpin(int i)
        {
            // Choice 0 gives 16 spins with one extra wild symbol, 1 gives 8 with two, and 2 gives
            // 4 with three; any other index keeps whatever was set before.
            if(i == 0)
            {
                freeSpinWildFeature.SetTempWildSymbols(slotConfig.symbols[3]);
                freeSpinWildFeature.chooseFreeSpinCount = 16;
            }
            else if(i == 1)
            {
                freeSpinWildFeature.SetTempWildSymbols(slotConfig.symbols[3], slotConfig.symbols[2]);
                freeSpinWildFeature.chooseFreeSpinCount = 8;
            }
            else if(i == 2)
            {
                freeSpinWildFeature.SetTempWildSymbols(slotConfig.symbols[3], slotConfig.symbols[2], slotConfig.symbols[1]);
                freeSpinWildFeature.chooseFreeSpinCount = 4;
            }
            // Setting a remaining count on the current result makes IsNextFreeSpin true, so the
            // next OnTurnMachine chains a free-spin result onto it.
            nowResult.freeSpinRemainCount = freeSpinWildFeature.chooseFreeSpinCount;

            collectFire.SetActive(false);
            collectFireEyes.SetActive(false);

            gameUIHelper.UseBottomUI(1);
            gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);
            // The display starts at spin 1 with the rest remaining, so choosing 16 shows 1 and 15.
            gameUIHelper.UpdateFreeSpinBottomRemainAndCount(1, nowResult.freeSpinRemainCount - 1);
            DecideTurnAction();
        }

        public override bool IsFeatureFlow()
        {
            if(previousResult == null)
                return false;
            return previousResult.IsNextFreeSpin;
        }

        public override bool DecideFreeTurn()
        {
            return nowResult.IsNextFreeSpin;
        }

        void FreeSpin_SettleWin()
        {
            //apply wild
            var coordinates = freeSpinWildFeature.switchCoordinates;
            // Cells are set to wild before ComputeFinal so that payline evaluation counts them as
            // wilds.
            foreach(var c in coordinates)
            {
                int x = c.x;
                int y = c.y;
                symbols.SetSymbol(x, y, slotConfig.Wild);
            }

            //clear wild feature
            freeSpinWildFeature.Clear();

            //settle win
            nowResult.ComputeFinal();
            this.SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds);
            freeSpinTotal += userWinCoins;
            // In auto mode the result flow continues on its own even after the last free spin.
            var isFeatureFlow = nowResult.IsNextFreeSpin || SpinMode.Auto == this.spinMode;
            var totalTime = ShowFeatureResultWithAnimation(userWinCoins, freeSpinTotal, isFeatureFlow, this.FreeSpin_DecideSwitchMode, this.ShowFeatureAnimation());
        }

        void FreeSpin_DecideSwitchMode()
        {
            this.SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);
            gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);

            // Free spins end only when none remain and this spin did not retrigger.
            if(nowResult.IsNextFreeSpin == false && !nowResult.isEmitFreeSpinInFreeSpin)
            {
                slotAudios.Play_common_freespin_end(true);

                collectFire.SetActive(true);
                collectFireEyes.SetActive(true);

                gameUIHelper.FreeSpinWinDialog.Show(freeSpinTotal, nowResult.ComputeFreeSpinedCount() , () =>
                {
                    gameUIHelper.UseNormalBottomUI();
                    DecideMultiplyWheel(freeSpinTotal);
                }, null);
            }
            else if(nowResult.isEmitFreeSpinInFreeSpin)
            {
                // A retrigger awards the count chosen at the start, replacing the table value
                // ComputeFinal stored; with 8 chosen and 2 left, remaining becomes 10.
                nowResult.rewardFreeSpinCount = freeSpinWildFeature.chooseFreeSpinCount;
                nowResult.freeSpinRemainCount += nowResult.rewardFreeSpinCount;
                gameUIHelper.MoreFreeSpin.Show(nowResult.rewardFreeSpinCount, ()=>
                {
                    DecideTurnAction();
                });
            }
            else
            {
                DecideTurnAction();
            }
        }

        public override bool OnTurnMachine()
        {
            paylineGridFX.Clear();
            // The new result is chained only while the previous one still had spins left;
            // otherwise a base spin starts a fresh chain.
            this.previousResult = this.nowResult;
            this.nowResult = CreateEmpty();
            if(previousResult != null && previousResult.IsNextFreeSpin)
                nowResult.previous = previousResult;

            if(!nowResult.IsFreeSpinResult)
                gameUIHelper.UpdateWin(0, 0);

            // Bet runs only for spins that are not part of a free-spin chain.
            if(previousResult == null || (previousResult != null && !previousResult.IsNextFreeSpin))
                this.Bet();

            if(nowResult.IsFreeSpinResult)
            {
                // The display shows the chain length and the previous remaining count minus one,
                // the same value ComputeFinal will set.
                gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeFreeSpinedCount(), previousResult.freeSpinRemainCount - 1);
            }
            return true;
        }

        public override void OnUpdateMachineWheels()
        {
            // Free-spin results spin the free-spin reel set; all other results use the base set.
            if(nowResult.previous == null)
            {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
            else if(nowResult.IsFreeSpinResult)
            {
                symbols.SetWheels(wheelsPicker.FreeSpinWheel);
            }
            else
            {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
        }

        public override GuardianTreasureResult CreateEmpty()
        {
            return new GuardianTreasureResult(){ symbolGrid = this.CreateSymbolGrid(), slotConfig = this.slotConfig};
        }

        public override bool IsAdditionalFeatureTurn(int x)
        {
            // Only reels below index 3 are checked for an additional turn, and only when the
            // scatters so far could still reach three.
            return x < 3 && nowResult.MayEmitFreeSpin(x);
        }

        public override int GetFeatureSymbolCount(int x)
        {
            return symbols.GetFeatureSymbolCount(x, turnConfig.additionalCount, slotConfig.Scatter);
        }

        public override void OnLoopTurnComplete(int x)
        {
            this.bonusFX.HideEffect();
            nowResult.symbolGrid.Refind();
            // Reels taking an additional turn play no stop sound in this branch.
            if(IsAdditionalFeatureTurn(x))
            {
            }
            else if(x == 0)
            {
                if(nowResult.ComputeSymbolCountIn(slotConfig.Scatter, x) > 0)
                {
                    slotAudios.Play_scatter_stop(1);
                }
                else
                {
                    slotAudios.Play_reel_stop();
                }
            }
            else if(x == 1)
            {
                // The second scatter sound plays only when reels 0 and 1 both hold a scatter;
                // otherwise the plain stop sound plays.
                if(nowResult.ComputeSymbolCountIn(slotConfig.Scatter, x - 1) > 0 && nowResult.ComputeSymbolCountIn(slotConfig.Scatter, x) > 0)
                {
                    slotAudios.Play_scatter_stop(2);
                }
                else
                {
                    slotAudios.Play_reel_stop();
                }
            }
            else
            {
                slotAudios.Play_reel_stop();
            }
            this.DecideEndReelBehaviour(x);
        }

        public void DecideApplyFreeSpinFeature()
        {
            nowResult.symbolGrid.Refind();
            freeSpinWildFeature.ApplyFeature(nowResult.symbolGrid);
        }

        public override void NormalSettleWin()
        {
            base.NormalSettleWin();
            // Config symbols 1, 2 and 3 must all be on the grid to advance the meter; these are
            // the same symbols offered as free-spin wilds.
            collectFireFeature.CollectFire(paylineBet.Total, nowResult.symbolGrid, slotConfig.symbols[1], slotConfig.symbols[2], slotConfig.symbols[3]);
            UpdateCollectProgress();
        }

        

        public override void UpdateSpinButton()
        {
            gameUIHelper.UpdateSpinButtonState(spinState, spinMode, nowResult != null && nowResult.IsNextFreeSpin);
        }

        protected void OnWinDialogWinUpdateForFreeSpin(long win, string text)
        {
            // Shows the running total minus this spin's win plus the dialog's counting value, so
            // the display climbs toward freeSpinTotal.
            this.gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal - userWinCoins + win);
        }

        public override void OnFeatureFlow()
        {
            // Free-spin turns go through the wild conversion first; settlement continues through
            // onAnimationComplete.
            DecideApplyFreeSpinFeature();
        }
    }
}
