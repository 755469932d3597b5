/*
 * A spin result with its symbol grid, winning paylines and total odds, linked to the result before
 * it. Symbol counts are delegated to SymbolFeature over a range of columns.
 * ComputeResultChainLength walks the links back to the first result. SlotResultTemplate closes the
 * self-referencing generic and adds a config field.
 */
using EvdeNor.SlotConfig;
using System.Collections.Generic;
using UnityEngine;

namespace slotgame.toolkit
{
    /// <summary>
    /// 游戏的当前状态
    /// </summary>
    /// <typeparam name="Previous"></typeparam>
    public class SlotResult<Previous> where Previous : SlotResult<Previous>
    {
        public Previous previous;
        public SymbolGrid symbolGrid;

        /// <summary>
        /// Paylines that paid in this result, filled by the payline features.
        /// </summary>
        public List<WildPaylineFeature> effectivePayline = new List<WildPaylineFeature>();
        public int totalOdds;

        public SlotResult() { }


        public int ComputeSymbolCountIn(Symbol s, params int[] xarray)
        {
            return SymbolFeature.Count(s, symbolGrid, xarray);
        }

        public int ComputeSymbolCountBefore(Symbol s, int x)
        {
            // Counts columns 0 to x - 1, because CreateIndexArray(x) makes x indexes; x = 3 covers
            // columns 0, 1 and 2, and x = 0 counts nothing.
            return ComputeSymbolCountIn(s, CreateIndexArray(x));
        }

        public int[] CreateIndexArray(int count)
        {
            int[] array = new int[count];
            for (int i = 0; i < count; i++)
                array[i] = i;
            return array;
        }

        public virtual void ComputeFinal()
        {
            symbolGrid.Refind();
        }

        /// <summary>
        /// Counts this result plus each earlier one; with no previous it is 1, and with two earlier
        /// results it is 3.
        /// </summary>
        public int ComputeResultChainLength()
        {
            int r = 1;
            for (Previous p = previous; null != p; p = p.previous)
            {
                r++;
            }
            return r;
        }


    }


    public class SlotResultTemplate<T> : SlotResult<SlotResultTemplate<T>>
    {
        public T slotConfig;

        public SlotResultTemplate() { }
    }
}
