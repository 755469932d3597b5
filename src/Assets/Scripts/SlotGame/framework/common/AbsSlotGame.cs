/*
 * Binds the slot game to one result type held in nowResult, and uses that result to decide whether
 * a spin is paid for, to settle a normal win and to end the manual spin. The grid is refound
 * before it is read, both at reel stop and at settlement. A settlement multiplies the result's
 * total odds by the line bet and the multiplier, then hands off to the win animation with
 * NormalDecideSwitchMode as the next step.
 */
using System.Collections.Generic;
using EvdeNor;
using EvdeNor.SlotConfig;
using UnityEngine;

namespace slotgame.toolkit
{
    public abstract class AbsSlotGame<SlotResultT> : SlotGame where SlotResultT : SlotResult<SlotResultT>
    {
        protected SlotResultT nowResult;

        public abstract SlotResultT CreateEmpty();

        /// <summary>
        /// A spin counts as bought when there is no result yet or when the next turn is not free; a
        /// pending free turn never costs coins.
        /// </summary>
        public virtual bool IsNextBoughtSpin()
        {
            return nowResult == null || !DecideFreeTurn();
        }

        /// <summary>
        /// Only a bought spin can be blocked for lack of coins; free turns go ahead whatever CanBet
        /// says.
        /// </summary>
        public override bool LeakCoinsToSpin()
        {
            return IsNextBoughtSpin() && !paylineBet.CanBet;
        }

        // 正常流程：OnEndSpin方法之后的，没有开启免费游戏的流程
        public override void NormalSettleWin()
        {
            // ComputeFinal runs after Refind, so totalOdds and effectivePayline reflect the final
            // grid before they are read below.
            nowResult.symbolGrid.Refind();
            nowResult.ComputeFinal();
            SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds, GetMultiplier());
            var hugWin = winProcesser.IsHugWin(userWinCoins, paylineBet.Total);
            var delay = ShowFeatureAnimation();
            // All paylines are shown together in auto mode, on a huge win, or when a free turn
            // follows; otherwise they are shown one after another.
            var showAllPaylineGrid = (spinMode == SpinMode.Auto || hugWin || DecideFreeTurn());
            ShowNormalResultWithAnimation(userWinCoins, showAllPaylineGrid, NormalDecideSwitchMode, delay);
        }

        public override List<WildPaylineFeature> GetNowPaylines()
        {
            return nowResult.effectivePayline;
        }

        public override void OnEndSpin()
        {
            // Once a manual stop has ended the spin, later calls such as the scheduled timer do
            // nothing.
            if (manualEndSpined)
            {
                return;
            }
            var x = machineReels.GetFirstLoopTurnningReel();
            nowResult.symbolGrid.Refind();
            // A negative index means no reel is loop-turning; a reel in an additional feature turn
            // is left to keep turning.
            if (x < 0 || IsAdditionalFeatureTurn(x))
            {
                return;
            }
            machineReels.EndTurnFirstLoopTurning(0);
        }
    }
}
