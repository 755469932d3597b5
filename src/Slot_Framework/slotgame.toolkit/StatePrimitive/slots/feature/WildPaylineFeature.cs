/*
 * Pays a single payline where wild symbols substitute. payline[i] is the row used in column i. The
 * line's first non-wild symbol is found, and its run, with the first wild substituting, is priced.
 * This is compared with a run made only of wilds, and the higher odds are kept. Results are
 * written to this object, which is returned.
 */
using EvdeNor.SlotConfig;

namespace slotgame.toolkit
{
    public class WildPaylineFeature : SlotFeature
    {
        public int odds;
        public int effectiveSymbolCount;

        public int[] payline;

        public WildPaylineFeature() : base() { }

        public virtual WildPaylineFeature ComputeResult(GridItemPicker<EvdeNor.SlotConfig.Symbol> grid, int[] payline, params EvdeNor.SlotConfig.Symbol[] wilds)
        {
            this.payline = payline;
            EvdeNor.SlotConfig.Symbol notIn = this.FirstNotIn(grid, payline, wilds);
            // Every cell is a wild, so the full line pays from the first wild's paytable, which
            // must have an entry at payline.Length.
            if (notIn == null)
            {
                this.effectiveSymbolCount = payline.Length;
                odds = wilds[0].paytable[payline.Length];
            }
            else
            {
                // Only wilds[0] substitutes for the non-wild symbol in its run. For W,W,A,A,B with
                // wilds {W}, notIn is A and effective is 4.
                int effective = this.EffectiveCount(grid, payline, notIn, wilds[0]);
                // A symbol with PaylineMode off pays nothing on a line.
                int nondoubleOdds = notIn.PaylineMode ? notIn.paytable[effective] : 0;
                // Leading run of any listed wild; in the W,W,A,A,B example that is 2, priced as
                // W.paytable[2].
                int wildsEffective = this.EffectiveCount(grid, payline, wilds);
                int wildOdds = wilds[0].paytable[wildsEffective];
                // On equal odds the wild run wins.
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

        /// <returns>第一个不是symbol的值，从头找（找最长的）</returns>
        public EvdeNor.SlotConfig.Symbol FirstNotIn(GridItemPicker<EvdeNor.SlotConfig.Symbol> grid, int[] payline, params EvdeNor.SlotConfig.Symbol[] symbols)
        {
            // Walks left to right and stops at the first cell that is not in the list.
            for (int i = 0; i < payline.Length; i++)
            {
                int x = i;
                int y = payline[x];
                EvdeNor.SlotConfig.Symbol s = grid[x, y];
                if (!SymbolFeature.Contain(s,symbols))
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Length of the leading run of cells whose symbol is in the list; the first miss ends the
        /// count.
        /// </summary>
        public int EffectiveCount(GridItemPicker<EvdeNor.SlotConfig.Symbol> grid, int[] payline, params EvdeNor.SlotConfig.Symbol[] symbols)
        {
            int n = 0;
            for (int i = 0; i < payline.Length; i++)
            {
                int x = i;
                int y = payline[x];
                EvdeNor.SlotConfig.Symbol s = grid[x, y];
                if (SymbolFeature.Contain(s, symbols))
                {
                    n++;
                }
                else
                {
                    return n;
                }
            }
            return n;
        }
    }
}
