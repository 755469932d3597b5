/*
 * Fills a reel grid of symbol cells from per-reel symbol strips. For each reel it keeps a pick
 * index that marks how far down that reel's strip has been drawn. SetWheels must come first: it
 * stores the strips and wraps each in a LoopArray, and on its first call only it allocates and
 * randomizes the pick indexes. Work then builds the cell grid from this transform's children and
 * fills it. UpdateReelSymbolsForTurn advances one reel by one strip entry. The GetFeature and
 * IsFeature queries read windows of the strip relative to the same pick index and do not touch the
 * grid.
 */
using System;
using System.Runtime.CompilerServices;
using EvdeNor.SlotConfig;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace slotgame.toolkit
{
    public class MachineSymbols : MonoBehaviour
    {
        [HideInInspector] public PowerfulSlotConfig slotConfig;
        public SymbolCellPool symbolCellPool;

        private int[][] wheels;

        private ViewComponentGrid<SlotGameSymbol> symbols = new ViewComponentGrid<SlotGameSymbol>();

        private ComponentFinder2D<SlotGameSymbol> finder;

        private int[] pickIndexes;
        /// <summary>
        /// One LoopArray per reel, created on the first SetWheels call and pointed at the new
        /// strips on later calls; that first call fixes the reel count.
        /// </summary>
        private LoopArray<int>[] loopWheels;

        public bool reverse;
        public ReelCellSetter reelCellSetter;

        public void SetWheels(int[][] wheels)
        {
            this.wheels = wheels;
            if (loopWheels == null)
            {
                loopWheels = new LoopArray<int>[wheels.Length];
                for (int i = 0; i < wheels.Length; i++)
                {
                    loopWheels[i] = new LoopArray<int>();
                }
            }

            for (int i = 0; i < wheels.Length; i++)
            {
                loopWheels[i].SetArray(wheels[i]);
            }

            if (pickIndexes == null)
            {
                // Allocated only once, so later SetWheels calls keep each reel's current position
                // instead of randomizing it again.
                pickIndexes = new int[wheels.Length];
                RandomPickIndexes();
            }
        }

        public void RandomPickIndexes()
        {
            for (int x = 0; x < pickIndexes.Length; x++)
            {
                pickIndexes[x] = Random.Range(0, wheels[x].Length);
            }
        }

        public void Work()
        {
            // Resets the shared symbol history, giving it one list per reel.
            WheelSymbolChecker.SetupShared(wheels.Length);

            if (reelCellSetter == null)
            {
                reelCellSetter = new ReelCellSetter();
            }

            reelCellSetter.symbolCellPool = symbolCellPool;
            if (reverse)
            {
                finder = new ReverseComponentFinder2D<SlotGameSymbol>();
            }
            else
            {
                finder = new ComponentFinder2D<SlotGameSymbol>();
            }

            // Columns are this transform's children and rows are the children of its first child,
            // so the transform needs at least one child.
            finder.Setup(transform, transform.childCount, transform.GetChild(0).childCount);
            symbols.Setup(finder);

            for (int x = 0; x < wheels.Length; x++)
            {
                for (int y = 0; y < finder.ycount; y++)
                {
                    // The index is advanced before picking, so a reel whose index was p gets strip
                    // entries p+1, p+2 and so on for rows 0, 1 and onward, and ends at p+ycount.
                    pickIndexes[x]++;
                    var id = loopWheels[x].Pick(pickIndexes[x]);
                    SetSymbol(x, y, slotConfig[id]);
                }
            }
        }

        public ViewComponentGrid<SlotGameSymbol> GetSymbols()
        {
            return symbols;
        }

        public void UpdateReelSymbolsForTurn(int x)
        {
            // Ascending order matters: row i is read before iteration i+1 overwrites it, so each
            // symbol moves one row toward row 0. With 3 rows holding entries p+1 to p+3, the rows
            // end up holding p+2, p+3 and the new p+4.
            for (var i = 1; i < finder.ycount; i++)
            {
                var go = symbols.Pick(x, i);
                SetSymbol(x, i - 1, go.symbol);
            }

            pickIndexes[x]++;
            var id = loopWheels[x].Pick(pickIndexes[x]);
            SetSymbol(x, finder.ycount - 1, slotConfig[id]);
        }

        public void SetSymbol(int x, int y, Symbol symbol)
        {
            reelCellSetter.SetReelCell(symbols, symbol, x, y);
        }

        public bool IsFeatureSymbolContain(int x, int startCount, int arrayLength, EvdeNor.SlotConfig.Symbol symbol)
        {
            // The window ends startCount entries past the pick index and spans arrayLength
            // entries; pick 10, startCount 2 and arrayLength 3 check entries 10, 11 and 12.
            var endidx = pickIndexes[x] + startCount;
            var startidx = endidx - arrayLength + 1;
            for (int i = startidx; i <= endidx; i++)
            {
                var id = loopWheels[x].Pick(i);
                var slotSymbol = slotConfig[id];
                if (slotSymbol == symbol)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetFeatureSymbolCount(int x, int additionalCount, EvdeNor.SlotConfig.Symbol symbol)
        {
            var count = 0;
            var end = pickIndexes[x] + additionalCount;
            // Same window shape as IsFeatureSymbolContain, but its height is slotConfig.YCount,
            // not the grid's row count.
            var start = end - slotConfig.YCount + 1;
            for (int i = start; i <= end; i++)
            {
                var id = loopWheels[x].Pick(i);
                var slotSymbol = slotConfig[id];
                if (slotSymbol == symbol)
                {
                    count++;
                }
            }

            return count;
        }

        public EvdeNor.SlotConfig.Symbol GetFeatureSymbol(int x, int y, int additionalCount)
        {
            // With additionalCount 0 this maps row y back onto what Work or
            // UpdateReelSymbolsForTurn placed there: pick 10 and 3 rows give start 8, so row 0 is
            // entry 8 and row 2 is entry 10.
            var start = pickIndexes[x] + additionalCount - finder.ycount + 1;
            var id = loopWheels[x].Pick(start + y);
            return slotConfig[id];
        }
    }
}
