/*
 * Finds the longest unbroken run of one symbol along a row and adds the run's cells to a caller's
 * list. A run length is counted from every starting column, and then the longest run is kept.
 */
using System.Collections.Generic;
using UnityEngine;
using EvdeNor.SlotConfig;

namespace slotgame.toolkit
{
    public class CountinuousSymbolFeature : SymbolFeature
    {
        public CountinuousSymbolFeature() : base() { }

        public static List<CellCoordinate> ComputeMax(EvdeNor.SlotConfig.Symbol symbol, SymbolGrid grid, int xcount, int y, List<CellCoordinate> coordinates)
        {
            if (null == coordinates)
            {
                // A null list returns null with nothing computed.
                return coordinates;
            }
            // counts[x] is the length of the run that starts at column x, so xcount must be at
            // least 1 because counts[0] is read below.
            int[] counts = new int[xcount];
            for (int x = 0; x < xcount; x++)
            {
                for (int jx = x; jx < xcount; jx++)
                {
                    if (grid.Pick(jx, y) == symbol)
                    {
                        counts[x]++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            int maxi = 0;
            // Strict comparison keeps the leftmost run on a tie. For row A,A,B,A,A,A and symbol A,
            // counts are 2,1,0,3,2,1, so columns 3 to 5 are added. If the row has no A, nothing is
            // added.
            for (int i = 1; i < xcount; i++)
            {
                if (counts[maxi] < counts[i])
                {
                    maxi = i;
                }
            }
            for (int ix = maxi; ix < maxi + counts[maxi]; ix++)
            {
                coordinates.Add(new CellCoordinate(ix, y));
            }
            return coordinates;
        }
    }
}
