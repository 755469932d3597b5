/*
 * Payline pay where a second and third wild multiply the pay of the symbol they join. wilds[0]
 * pays for runs of wilds, wilds[1] doubles and wilds[2] triples the run's pay per occurrence. At
 * least three wilds must be passed. Otherwise the choice between the symbol run and the wild run
 * follows WildPaylineFeature.
 */
using EvdeNor.SlotConfig;
using System;

namespace slotgame.toolkit
{
    /// <summary>
    /// 条线遇到wild获得赔率翻倍的倍数
    /// </summary>
    public class XnWildPaylineFeature : WildPaylineFeature
    {
        public XnWildPaylineFeature() : base() { }

        public override WildPaylineFeature ComputeResult(GridItemPicker<EvdeNor.SlotConfig.Symbol> grid, int[] payline, params EvdeNor.SlotConfig.Symbol[] wilds)
        {
            this.payline = payline;
            EvdeNor.SlotConfig.Symbol notIn = this.FirstNotIn(grid, payline, wilds);
            if (notIn == null)
            {
                this.effectiveSymbolCount = payline.Length;
                odds = wilds[0].paytable[payline.Length];
            }
            else
            {
                // Any of the first three wilds continue the run of the first non-wild symbol.
                int effective = this.EffectiveCount(grid, payline, notIn, wilds[0], wilds[1], wilds[2]);
                int nondoubleOdds = notIn.PaylineMode ? notIn.paytable[effective] : 0;
                // Only wilds inside the priced run multiply. For W2,A,W3,A,B with wilds {W,W2,W3},
                // effective is 4, one W2 and one W3 give A.paytable[4] * 2 * 3.
                int nWild2 = CountSymbolInEfftive(grid, payline, wilds[1], effective);
                nondoubleOdds = ApplyWildxn(nondoubleOdds, 2, nWild2);
                int nWild3 = CountSymbolInEfftive(grid, payline, wilds[2], effective);
                nondoubleOdds = ApplyWildxn(nondoubleOdds, 3, nWild3);
                // Here every passed wild counts; in the example above the wild run is 1, because A
                // follows W2.
                int wildsEffective = this.EffectiveCount(grid, payline, wilds);
                int wildOdds = wilds[0].paytable[wildsEffective];
                if (nondoubleOdds > wildOdds)
                {
                    this.effectiveSymbolCount = effective;
                    odds = nondoubleOdds;
                }
                else
                {
                    this.effectiveSymbolCount = wildsEffective;
                    odds = wildOdds;
                }
            }
            return this;
        }

        private int ApplyWildxn(int odds, int mul, int count)
        {
            if (mul == 0) return odds;
            // mul to the power of count; count 0 gives 1, so the odds stay unchanged, and Max
            // keeps the factor at least 1.
            int m = Math.Max((int)Math.Pow(mul, count), 1);
            return odds * m;
        }

        private int CountSymbolInEfftive(GridItemPicker<EvdeNor.SlotConfig.Symbol> grid, int[] payline, Symbol symbol, int effectiveCount)
        {
            int n = 0;
            // Only the first effectiveCount columns of the payline are checked.
            for (int i = 0; i < effectiveCount; i++)
            {
                int x = i;
                int y = payline[x];
                Symbol s = grid[x, y];
                if (s == symbol) n++;
            }
            return n;
        }
    }
}
