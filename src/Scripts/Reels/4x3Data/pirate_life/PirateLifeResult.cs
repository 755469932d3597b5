/*
 * Scores a PirateLife spin. It counts the bonus symbols over all reels and pays each payline while
 * treating three wild symbols as wilds. It then adds the bonus paytable amount for the count,
 * scaled by the number of paylines. The treasure bonus triggers at three or more bonus symbols,
 * and MayGetTreasure checks whether one more bonus symbol would reach that.
 */
using EvdeNor.SlotConfig;
using slotgame.toolkit;
using System;
using UnityEngine;

namespace slot.PirateLife
{

    public class PirateLifeResult : SlotResult<PirateLifeResult>
    {
        public PirateSlotConfig slotConfig;
        public int bonusCount;

        public override void ComputeFinal()
        {
            base.ComputeFinal();


            this.bonusCount = SymbolFeature.Count(slotConfig.Bounus, symbolGrid, CreateIndexArray(slotConfig.XCount));
            // totalOdds is reset here, so the result is built only from the paylines and the bonus
            // below.
            totalOdds = 0;
            var paylines = slotConfig.paylines;
            for (int i = 0; i < paylines.Length; i++)
            {
                var result = new XnWildPaylineFeature().ComputeResult(symbolGrid, paylines[i], new Symbol[] { slotConfig.Wild_1, slotConfig.Wild_2, slotConfig.Wild_3 });
                if (result.odds > 0)
                {
                    effectivePayline.Add(result);
                    totalOdds += result.odds;
                }
            }

            // The bonus paytable value is multiplied by the line count. For example, a value of 5
            // with 20 paylines adds 100.
            totalOdds += slotConfig.Bounus.GetPaytable(bonusCount) * slotConfig.paylines.Length;
        }

        



        /// <summary>
        /// Counts bonus symbols over the indexes from CreateIndexes(x - 1) and adds one, as if one
        /// more bonus symbol landed. For example, 2 counted gives 3, which returns true.
        /// </summary>
        public bool MayGetTreasure(int x)
        {
            var count = SymbolFeature.Count(slotConfig.Bounus, symbolGrid, SymbolFeature.CreateIndexes(x - 1));
            return IsGotTreasure(count + 1);
        }
        public bool IsGotTreasure()
        {
            return this.IsGotTreasure(bonusCount);
        }
        /// <summary>
        /// The threshold is more than two, so three or more bonus symbols trigger the treasure.
        /// </summary>
        public bool IsGotTreasure(int count)
        {
            return count > 2;
        }
    }
}
