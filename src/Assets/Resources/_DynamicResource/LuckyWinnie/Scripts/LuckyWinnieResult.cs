/*
 * Computes the outcome of one spin and chains it to the previous result when the spin continues a
 * free-spin or re-spin run. Within a chain, wild positions build up in a superimposed 5×4 grid
 * inherited from the previous result, and paylines are scored against that grid with the wild
 * multiplier symbols. Outside any feature, the plain symbol grid is scored with the plain wild.
 * The scatter count picks how many free spins are awarded, and four or more wilds start a re-spin.
 * IsEmitReSpin lets a re-spin continue when a wild appears in a cell no earlier result in the
 * chain held.
 */
using EvdeNor.SlotConfig;
using slotgame.toolkit;

namespace slot.LuckyWinnie {
    public class LuckyWinnieResult : ReSpinFreeSpinSlotResult<LuckyWinnieResult> {
        /// <summary>
        /// Taken from the previous result in a chain and updated with each spin's symbols; it stays
        /// null for a spin with no predecessor that starts no feature.
        /// </summary>
        private SymbolGridArray5x4 superimposedSymbolGrid;

        public LuckyWinnieResult() { }

        /// <summary>
        /// Re-spin settlement path. After the base computation, it superimposes this spin onto the
        /// inherited grid, turns multiplier wilds back into plain wilds, and decides again whether
        /// another re-spin follows. It relies on previous being set and holding a grid.
        /// </summary>
        public void ComputeResultForReSpin() {
            base.ComputeFinal();
            superimposedSymbolGrid = previous.superimposedSymbolGrid;
            superimposedSymbolGrid.SuperimposeForFreeSpin(symbolGrid);
            superimposedSymbolGrid.ChangeWildxnToWild();
            isEmitReSpin = IsEmitReSpin();
        }

        /// <summary>
        /// The first spin of a chain (previous null) awards free spins from freeSpinNum by scatter
        /// count and starts a re-spin on four or more wilds. It creates the superimposed grid only
        /// if one of those features starts. Later spins take one of the three branches below,
        /// depending on whether this is a free-spin result, a re-spin result, or neither.
        /// </summary>
        public override void ComputeFinal() {
            base.ComputeFinal();
            int[] indicies = CreateIndexArray(slotConfig.XCount);
            int sCount = SymbolFeature.Count(slotConfig.Scatter, symbolGrid, indicies);
            int wCount = SymbolFeature.Count(slotConfig.Wild, symbolGrid, indicies);
            if (previous == null) {
                // sCount indexes freeSpinNum directly; an entry of 0 means no free spins are
                // awarded.
                rewardFreeSpinCount = slotConfig.freeSpinNum[sCount];
                isStartFreeSpin = rewardFreeSpinCount > 0;
                freeSpinRemainCount += rewardFreeSpinCount;

                // start respin
                isStartReSpin = wCount >= 4;
                if (isStartReSpin || isStartFreeSpin) {
                    superimposedSymbolGrid = new SymbolGridArray5x4();
                    superimposedSymbolGrid.Setup(slotConfig.symbols.Length, slotConfig.Wild);
                    superimposedSymbolGrid.SuperimposeForFreeSpin(symbolGrid);
                }
            }
            else {
                superimposedSymbolGrid = previous.superimposedSymbolGrid;
                // 当上一次结果则完全不影响本次的结果,那么判断是否获得bouns
                if (!IsFreeSpinResult() && !IsReSpinResult()) {
                    rewardFreeSpinCount = slotConfig.freeSpinNum[sCount];
                    isStartFreeSpin = rewardFreeSpinCount > 0;
                    freeSpinRemainCount += rewardFreeSpinCount;
                    isStartReSpin = wCount >= 4;
                }
                // 当上一次为re-spin,本次如果不是bonus,那么又是一次新的RE-SPIN
                else if (IsReSpinResult() && !IsFreeSpinResult()) {
                    superimposedSymbolGrid.SuperimposeForFreeSpin(symbolGrid);
                    superimposedSymbolGrid.ChangeWildxnToWild();
                    isEmitReSpin = IsEmitReSpin();
                }
                // 当上一次为free-spin
                else if (IsFreeSpinResult() && !IsReSpinResult()) {
                    superimposedSymbolGrid.SuperimposeForFreeSpin(symbolGrid);
                    // One free spin is used up and any retrigger from freeSpinNumInFreeSpin is
                    // added. For example, with 5 left before and a retrigger paying 5, the count
                    // becomes 4 + 5 = 9.
                    freeSpinRemainCount = previous.freeSpinRemainCount - 1;
                    rewardFreeSpinCount = slotConfig.freeSpinNumInFreeSpin[sCount];
                    isEmitFreeSpinInFreeSpin = rewardFreeSpinCount > 0;
                    freeSpinRemainCount += rewardFreeSpinCount;
                }
            }

            // totalOdds and effectivePayline are rebuilt from scratch because ComputeFinal runs
            // more than once on the same result during re-spin and free-spin settlement.
            totalOdds = 0;
            effectivePayline.Clear();
            int[][] paylines = slotConfig.paylines;
            if (superimposedSymbolGrid != null) {
                for (int i = 0; i < paylines.Length; i++) {
                    // Each payline is scored against the accumulated grid, with the plain wild and
                    // the x2 and x3 wild symbols all counting as wilds; only lines with positive
                    // odds are kept.
                    WildPaylineFeature wpf = new XnWildPaylineFeature().ComputeResult(
                        superimposedSymbolGrid,
                        paylines[i],
                        new Symbol[] { slotConfig.Wild, superimposedSymbolGrid.wildx2, superimposedSymbolGrid.wildx3 }
                    );
                    if (wpf.odds > 0) {
                        effectivePayline.Add(wpf);
                        totalOdds += wpf.odds;
                    }
                }

                // After the triggering spin is scored, its grid is emptied so that free-spin
                // accumulation starts from a blank grid.
                if (isStartFreeSpin) {
                    superimposedSymbolGrid.Clear();
                }
            }
            else {
                for (int i = 0; i < paylines.Length; i++) {
                    WildPaylineFeature wpf = new WildPaylineFeature().ComputeResult(symbolGrid, paylines[i], new Symbol[] { slotConfig.Wild });
                    if (wpf.odds > 0) {
                        effectivePayline.Add(wpf);
                        totalOdds += wpf.odds;
                    }
                }
            }

            // Scatter pay is the paytable entry for the scatter count multiplied by the number of
            // paylines. For example, an entry of 2 on 20 lines adds 40.
            totalOdds += slotConfig.Scatter.paytable[sCount] * slotConfig.paylines.Length;
        }

        /// <summary>
        /// Decides whether the reel after column x gets anticipation for a re-spin. It is false for
        /// the last column and during any feature. Otherwise it is true when three or more wilds
        /// are counted before column x + 1, one short of the four that start a re-spin.
        /// </summary>
        public override bool NextMayStartReSpin(int x) {
            if (x == symbolGrid.finder.xcount - 1)
                return false;
            if (IsFreeSpinResult() || IsReSpinResult())
                return false;
            return ComputeSymbolCountBefore(slotConfig.Wild, x + 1) >= 3;
        }

        /// <summary>
        /// True when there is no inherited grid, or when column x of this spin has a wild in a row
        /// where the inherited grid does not; false if the column has no wild. previous must be
        /// non-null.
        /// </summary>
        public bool IsNewWild(int x) {
            SymbolGridArray5x4 grid = previous.superimposedSymbolGrid;
            if (grid == null) {
                return true;
            }

            for (int y = 0; y < slotConfig.YCount; y++) {
                if (symbolGrid[x, y] == slotConfig.Wild) {
                    if (grid[x, y] != slotConfig.Wild)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Column 0 is skipped. A wild at [i, j] counts as new only if no earlier result, walking
        /// back through previous, had the wild in that cell; the first such cell returns true.
        /// </summary>
        protected override bool IsEmitReSpin() {
            SymbolGrid grid = symbolGrid;
            for (int i = 1; i < 5; i++) {
                for (int j = 0; j < 4; j++) {
                    Symbol symbol = grid[i, j];
                    if (symbol == slotConfig.Wild) {
                        LuckyWinnieResult pre = previous;
                        bool settable = true;
                        while (pre != null) {
                            if (symbol == pre.symbolGrid[i, j]) {
                                settable = false;
                                break;
                            }

                            pre = pre.previous;
                        }

                        if (settable) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Three scatters are the fewest that can award free spins; LuckyWinnieScrop compares
        /// against this when deciding whether a landing scatter still counts toward the feature.
        /// </summary>
        public override int MinFreeSpinScatterCount() {
            return 3;
        }
    }
}
