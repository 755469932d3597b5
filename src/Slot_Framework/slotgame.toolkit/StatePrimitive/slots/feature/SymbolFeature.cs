/*
 * Static helpers that count and locate a symbol in a SymbolGrid, by column list, by row or over
 * the whole grid. Grid size comes from grid.finder. GetMaxPossiableCount adds the symbols already
 * seen in earlier columns to a best case for the columns left. The instance fields keep the grid
 * size from Setup for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using EvdeNor.SlotConfig;

namespace slotgame.toolkit
{
    /// <summary>
    /// wild, 收集， 分布， 相等连续
    /// </summary>
    public class SymbolFeature : SlotFeature
    {
        protected int xcount;
        protected int ycount;
        protected EvdeNor.SlotConfig.Symbol symbol;
        protected List<CellCoordinate> symbolCoordinates = new List<CellCoordinate>();

        public SymbolFeature() : base() { }

        public void Setup(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid)
        {
            this.xcount = grid.finder.xcount;
            this.ycount = grid.finder.ycount;
        }

        public static int GetMaxPossiableCount(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid, int x,
                   int columnMax = 1 //每列可能出现的个数之和
                               )
        {
            // Columns 0 to x - 1 are counted; for x = 0, CreateIndexes(-1) is empty, so front is
            // 0.
            int front = Count(symbol, grid, SymbolFeature.CreateIndexes(x - 1));
            //最好情况下可能的个数
            return ((grid.finder.xcount - x) * columnMax) + front;
        }

        public static int GetMaxPossiableCount(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid, int x, int endIndex,
                    int columnMax = 1 //每列可能出现的个数之和
                                )
        {
            int front = Count(symbol, grid, SymbolFeature.CreateIndexes(x - 1));
            //最好情况下可能的个数            
            return ((endIndex + 1 - x) * columnMax) + front;
        }

        /// <summary>
        /// Inclusive range 0 to maxIndex, unlike SlotResult.CreateIndexArray, which takes a count.
        /// </summary>
        public static int[] CreateIndexes(int maxIndex)
        {
            int[] array = new int[maxIndex + 1];
            for (int i = 0; i <= maxIndex; i++)
                array[i] = i;
            return array;
        }

        public static T[] ToArray<T>(T x)
        {
            return new T[] { x };
        }

        /// <summary>
        /// Checks every row of each listed column; a column listed twice is counted twice.
        /// </summary>
        public static int Count(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid, params int[] xarray)
        {
            int count = 0;
            for (int i = 0; i < xarray.Length; i++)
            {
                for (int y = 0; y < grid.finder.ycount; y++)
                {
                    if (grid[xarray[i], y] == symbol)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public static int CountY(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid, int y)
        {
            int count = 0;
            for (int x = 0; x < grid.finder.xcount; x++)
            {
                if (grid[x, y] == symbol)
                {
                    count++;
                }
            }
            return count;
        }


        /// <summary>
        /// Cells are collected column by column, top to bottom within a column.
        /// </summary>
        public static List<CellCoordinate> GetAllCoordinates(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid)
        {
            int xc = grid.finder.xcount;
            int yc = grid.finder.ycount;
            List<CellCoordinate> cs = new List<CellCoordinate>();
            for (int x = 0; x < xc; x++)
            {
                for (int y = 0; y < yc; y++)
                {
                    if (symbol == grid[x, y])
                    {
                        cs.Add(new CellCoordinate(x, y));
                    }
                }
            }
            return cs;
        }


        public static bool Has(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid)
        {
            for (int x = 0; x < grid.finder.xcount; x++)
            {
                for (int y = 0; y < grid.finder.ycount; y++)
                {
                    if (grid[x, y] == symbol)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches with ==; an empty list gives false.
        /// </summary>
        public static bool Contain(EvdeNor.SlotConfig.Symbol symbol, params EvdeNor.SlotConfig.Symbol[] symbols)
        {
            for (var i = 0; i < symbols.Length; i++)
            {
                if (symbol == symbols[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
}
