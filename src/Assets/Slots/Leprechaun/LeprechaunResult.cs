/*
 * Computes the outcome of one Leprechaun spin and decides what follows it. ComputeFinal counts
 * scatters and scores every payline with wilds substituting. It then sets free-spin and respin
 * flags and remaining counts, depending on whether the result continues a respin, continues a free
 * spin, or starts fresh, as seen through previous. A wild respin inside free spins is triggered by
 * wilds on winning lines. That spin is added as an extra, so ComputeFreeSpinedCount leaves it out
 * when walking the chain.
 */
using System.Collections.Generic;
using System;
using slotgame.toolkit;
using EvdeNor.SlotConfig;

namespace slot.Leprechaun
{

    public class LeprechaunResult : ReSpinFreeSpinSlotResult<LeprechaunResult>
    {
        /// <summary>
        /// Set on a free-spin result whose winning lines hold wilds in new columns; the next spin
        /// then turns only the reels outside those wild columns.
        /// </summary>
        public bool isStartReSpinInFreeSpin;
        /// <summary>
        /// Filled only when a free-spin result is computed; it stays null for base and respin
        /// results.
        /// </summary>
        public List<int> FreeSpinReSpinWildColumns;


        public override void ComputeFinal()
        {
            base.ComputeFinal();
            var allColumns = CreateIndexArray(slotConfig.XCount);
            var scatterCount = SymbolFeature.Count(slotConfig.Scatter, symbolGrid, allColumns);
            
            // Cleared so totalOdds and effectivePayline come only from the loop below and the
            // scatter pay.
            totalOdds = 0;
            effectivePayline.Clear();
            var paylines = slotConfig.paylines;
            for (int pi = 0; pi < paylines.Length; pi++)
            {
                var result = new WildPaylineFeature().ComputeResult(symbolGrid, paylines[pi], new[] { slotConfig.Wild });
                if (result.odds > 0)
                {
                    effectivePayline.Add(result);
                    totalOdds += result.odds;
                }
            }
            // Scatters pay by count anywhere, multiplied by the number of lines. If paytable[2]
            // were 2 with 25 lines, this adds 50. scatterCount indexes both this table and
            // freeSpinNum, so they must cover every possible count.
            totalOdds += slotConfig.Scatter.paytable[scatterCount] * slotConfig.paylines.Length;
            // A first spin and an ordinary base spin are handled the same way. Free spins come
            // from the scatter count, and a wild streak starts when column 4 holds three wilds.
            if (previous == null)
            {
                rewardFreeSpinCount = slotConfig.freeSpinNum[scatterCount];
                isStartFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount += rewardFreeSpinCount;
                isStartReSpin = SymbolFeature.Count(slotConfig.Wild, symbolGrid, 4) == 3;
            }
            else if (IsReSpinResult())
            {
                isEmitReSpin = IsEmitReSpin();
            }
            else if (IsFreeSpinResult())
            {
                //最后reward的次数要包含现在这个步骤
                freeSpinRemainCount = previous.freeSpinRemainCount - 1;
                // The remaining count carries over from the previous result. If previous had 5
                // left and freeSpinNumInFreeSpin[2] were 3, two scatters give 5 - 1 + 3 = 7.
                rewardFreeSpinCount = slotConfig.freeSpinNumInFreeSpin[scatterCount];
                isEmitFreeSpinInFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount += rewardFreeSpinCount;
                FreeSpinReSpinWildColumns = GetFreeSpinReSpinWildColumns();
                isStartReSpinInFreeSpin = FreeSpinReSpinWildColumns.Count > 0;
                if (isStartReSpinInFreeSpin)
                {
                    // The wild respin is granted as an extra spin, so its own decrement on the
                    // next result leaves the awarded count unchanged.
                    freeSpinRemainCount += 1;
                }
            }
            else
            {
                rewardFreeSpinCount = slotConfig.freeSpinNum[scatterCount];
                isStartFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount += rewardFreeSpinCount;
                isStartReSpin = SymbolFeature.Count(slotConfig.Wild, symbolGrid, 4) == 3;
            }
        }

        /// <summary>
        /// Returns true only when x is the second-to-last column and this is not a respin. It also
        /// needs the scatters counted up to column x + 1 to reach MinFreeSpinScatterCount() - 1,
        /// that is 1.
        /// </summary>
        public override bool NextMayEmitFreeSpin(int x)
        {
            if (x != symbolGrid.finder.xcount-2)
            {
                //发free spin规则
                return false;
            }
            if (x < 0)
            {
                return false;
            }
            if (x == symbolGrid.finder.xcount - 1)
                return false;
            if (IsReSpinResult())
            {
                return false;
            }
            return ComputeSymbolCountBefore(slotConfig.Scatter, x + 1) >= MinFreeSpinScatterCount()-1;
        }

        /// <summary>
        /// Walks back through previous and counts each result. A result whose predecessor started a
        /// wild respin is not counted, and the final -1 drops the oldest result. For base, free,
        /// free (starts respin), respin-free: 4 - 1 - 1 = 2.
        /// </summary>
        public int  ComputeFreeSpinedCount()
        {
            var c = 0;
            var r = this;
            while(r != null)
            {
                c += 1;
                if(r.previous != null && r.previous.isStartReSpinInFreeSpin)
                {
                    c -= 1;
                }
                r = r.previous;
            }
            return c-1;
        }

        /// <summary>
        /// The streak adds one wild column to the left of the leftmost all-wild column on each
        /// respin. It stops when no payline paid or when column 1 is the leftmost all-wild column.
        /// </summary>
        protected override bool IsEmitReSpin()
        {
            //没中奖就不比再转了
            return totalOdds > 0 && !(GetFirstAllWildReelIndex() == 1);
        }

        public override int MinFreeSpinScatterCount()
        {
            return 2;
        }

        public override bool NextMayStartReSpin(int x)
        {
            return false;
        }

        /// <summary>
        /// Scans columns 1 to 4 and returns the first one holding three wilds, or -1 if none does.
        /// Column 0 is never checked.
        /// </summary>
        public int GetFirstAllWildReelIndex()
        {
            for (int i = 1; i < 5; i++)
            {
                if (SymbolFeature.Count(slotConfig.Wild, symbolGrid, i) == 3)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Lists, in ascending order, every column from 0 to 4 that holds three wilds.
        /// </summary>
        public List<int> GetAllWildColumnXes()
        {
            var result = new List<int>();
            for (int i = 0; i <5; i++)
            {
                if (SymbolFeature.Count(slotConfig.Wild, symbolGrid, i) == 3)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        bool IsReSpinInFreeSpinResult()
        {
            return previous != null && previous.isStartReSpinInFreeSpin;
        }

        /// <summary>
        /// Collects columns where a wild sits on the paying part of a winning line, in order of
        /// first appearance. If the previous spin was itself a wild respin, columns that were
        /// already all-wild there are skipped. An empty list means no new wild respin.
        /// </summary>
        List<int> GetFreeSpinReSpinWildColumns()
        {
            var newColumns = new List<int>();
            var existColumns = IsReSpinInFreeSpinResult() ? previous.GetAllWildColumnXes() : new List<int>();
            foreach (var f in effectivePayline)
            {
                for (int x = 0; x < f.effectiveSymbolCount; x++)
                {
                    int xi = x;
                    int yi = f.payline[x];
                    Symbol sb = symbolGrid[xi, yi];
                    if (sb == slotConfig.Wild && 
                        !existColumns.Contains(xi) && 
                        !newColumns.Contains(xi))
                        newColumns.Add(xi);
                }
            }
            return newColumns;
        }
    }
}
