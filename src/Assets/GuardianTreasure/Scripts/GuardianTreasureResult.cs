/*
 * Holds one spin's outcome: scatter count, payline wins and free-spin bookkeeping. Results in a
 * free-spin sequence are chained through previous. Whether a spin is a free spin, how many free
 * spins have run, and the starting multiplier are all found by walking that chain. ComputeFinal
 * reads symbolGrid and slotConfig, so both must be set before it fills totalOdds and the free-spin
 * counts.
 */
namespace slot.DuradianTreasure
{
    using slotgame.toolkit;
    using System;
    using EvdeNor.SlotConfig;

    public class GuardianTreasureResult : SlotResult<GuardianTreasureResult>
    {
        public int scatterCount;
        public bool isStartFreeSpin;
        public bool isEmitFreeSpinInFreeSpin;
        public int freeSpinRemainCount;
        public int rewardFreeSpinCount;
        public GuardianTreasureSlotConfig slotConfig;

        public bool MayEmitFreeSpin(int x)
        {
            // Counts scatters over SymbolFeature.CreateIndexes(x - 1) and adds one as if reel x
            // also lands a scatter, so a count of 2 becomes 3 and passes EmitFreeSpin.
            var count = SymbolFeature.Count(slotConfig.Scatter, symbolGrid, SymbolFeature.CreateIndexes(x - 1));
            return EmitFreeSpin(count + 1);
        }

        public bool EmitFreeSpin(int count)
        {
            // Three or more scatters are needed to emit free spins.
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
            get
            {
                return freeSpinRemainCount > 0;
            }
        }

        /// <summary>
        /// Counts the links back through previous; a result with no previous returns 0, and a
        /// result chained to one trigger spin returns 1.
        /// </summary>
        public int ComputeFreeSpinedCount()
        {
            int count = 0;
            var temp = previous;
            while(temp != null)
            {
                count ++;
                temp = temp.previous;
            }
            return count;
        }

        public int GetFreeSpinStartMultiply()
        {
            var temp = this;
            while(temp.previous != null)
            {
                temp = temp.previous;
            }
            // The multiplier is looked up by the scatter count of the first result in the chain,
            // and that count must be a valid index into freeSpinMultipilier.
            return temp.slotConfig.freeSpinMultipilier[temp.scatterCount];
        }

        public override void ComputeFinal()
        {
            base.ComputeFinal();
            totalOdds = 0;
            scatterCount = SymbolFeature.Count(slotConfig.Scatter, symbolGrid, CreateIndexArray(slotConfig.XCount));
            int[][] paylines = slotConfig.paylines;
            foreach(int[] payline in paylines)
            {
                var feature = new WildPaylineFeature().ComputeResult(symbolGrid, payline, slotConfig.Wild);
                if(feature.odds > 0)
                {
                    effectivePayline.Add(feature);
                    totalOdds += feature.odds;
                }
            }
            
            // Scatter pay is multiplied by the number of paylines, so it scales with the whole bet
            // rather than with a single line.
            totalOdds += slotConfig.Scatter.GetPaytable(scatterCount) * slotConfig.paylines.Length;

            if(IsFreeSpinResult)
            {
                // Each free spin uses up one of the spins left over from the previous result.
                freeSpinRemainCount = previous.freeSpinRemainCount - 1;
                rewardFreeSpinCount = slotConfig.freeSpinNumInFreeSpin[scatterCount];
                isEmitFreeSpinInFreeSpin = rewardFreeSpinCount > 0;
            }
            else
            {
                rewardFreeSpinCount = slotConfig.freeSpinNum[scatterCount];
                isStartFreeSpin = rewardFreeSpinCount > 0;
            }
        }
    }
}
