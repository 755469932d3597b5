/*
 * Holds one spin's outcome and derives its payout and free-spin counters. Results link backwards
 * through `previous`: a result whose predecessor still has free spins left counts as a free spin,
 * so the counters and the multiplier depend on that chain. `slotConfig` must be set before
 * `ComputeFinal` or `MayEmitFreeSpin` runs, because both read bonus, wild and payline data from
 * it.
 */
using System;
using UnityEngine;

using EvdeNor;
using EvdeNor.SlotConfig;
using slotgame.toolkit;

namespace slot.SimpleTheme
{
    public class SimpleThemeSlotResult : SlotResult<SimpleThemeSlotResult>
    {
        public int bonusCount;

        public bool isStartFreeSpin;
        public bool isEmitFreeSpinInFreeSpin;
        public int freeSpinRemainCount;
        public int rewardFreeSpinCount;

        public SimpleSlotConfig slotConfig;

        /// <summary>
        /// Counts bonus symbols over the indexes built from x - 1, then asks whether one more bonus
        /// would reach the threshold; e.g. two counted gives 2 + 1 = 3 &gt; 2, which returns true.
        /// For x &lt;= 0 it returns false without counting.
        /// </summary>
        public bool MayEmitFreeSpin(int x)
        {
            if (x <= 0)
            {
                return false;
            }
            int count = SymbolFeature.Count(slotConfig.Bounus, symbolGrid, SymbolFeature.CreateIndexes(x - 1));
            return EmitFreeSpin(count + 1);
        }

        /// <summary>
        /// Three or more bonus symbols trigger free spins.
        /// </summary>
        public bool EmitFreeSpin(int count)
        {
            return count > 2;
        }

        public bool IsFreeSpinResult
        {
            get
            {
                return previous != null && previous.IsNextFreeSpin;
            }
        }

        public bool IsNextFreeSpin
        {
            get { return freeSpinRemainCount > 0; }
        }

        public override void ComputeFinal()
        {
            base.ComputeFinal();

            // bonusCount is later used as an index into freeSpinNum, freeSpinNumInFreeSpin and
            // freeSpinMultipilier, so those arrays need an entry for every count the grid can
            // produce.
            bonusCount = SymbolFeature.Count(slotConfig.Bounus, symbolGrid, CreateIndexArray(slotConfig.XCount));

            totalOdds = 0;
            var paylines = slotConfig.paylines;
            for (int i = 0; i < paylines.Length; i++)
            {
                // The three wild symbols are passed as substitutes, and only lines with positive
                // odds are recorded and summed.
                var f = new XnWildPaylineFeature().ComputeResult(symbolGrid, paylines[i], new Symbol[] { slotConfig.Wild_1, slotConfig.Wild_2, slotConfig.Wild_3 });
                if (f.odds > 0)
                {
                    effectivePayline.Add(f);
                    totalOdds += f.odds;
                }
            }

            // The bonus payout is scaled by the payline count; e.g. a paytable value of 5 with 20
            // paylines adds 100 odds.
            totalOdds += slotConfig.Bounus.GetPaytable(bonusCount) * slotConfig.paylines.Length;

            if (IsFreeSpinResult)
            {
                // One spin is consumed and any retrigger is added; e.g. 5 remaining before, with 3
                // rewarded, gives 5 - 1 + 3 = 7.
                freeSpinRemainCount = previous.freeSpinRemainCount - 1;
                rewardFreeSpinCount = slotConfig.freeSpinNumInFreeSpin[bonusCount];
                isEmitFreeSpinInFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount += rewardFreeSpinCount;
            }
            else
            {
                rewardFreeSpinCount = slotConfig.freeSpinNum[bonusCount];
                isStartFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount = rewardFreeSpinCount;
            }

        }

        /// <summary>
        /// Counts the links back to the head of the chain. For the first free spin, the head is the
        /// spin that triggered it, so the result is 1, which is the number of free spins played
        /// including this one.
        /// </summary>
        public int ComputeFreeSpinedCount()
        {
            int count = 0;
            var p = previous;
            while (p != null)
            {
                count++;
                p = p.previous;
            }

            return count;
        }

        /// <summary>
        /// Walks to the head of the chain, the spin that started free spins, and uses that spin's
        /// bonus count to pick the multiplier; every free spin in a chain therefore shares one
        /// multiplier.
        /// </summary>
        public int GetFreeSpinStartMultiply()
        {
            var p = this;
            while (p.previous != null)
            {
                p = p.previous;
            }
            return p.slotConfig.freeSpinMultipilier[p.bonusCount];
        }
    }
}
