/*
 * Keeps a 5x4 symbol grid that carries over from spin to spin during free spins, and lays each new
 * spin's grid over it. Wilds stack on a cell: a wild landing on a wild becomes wildx2, and a wild
 * landing on that becomes wildx3. Setup must run first, because it allocates the grid and builds
 * both wild variants as copies of the base wild. SuperimposeForFreeSpin merges a grid in.
 * ChangeWildxnToWild turns the variants back into the base wild. Clear empties every cell, and
 * ToGridString reads the cells through Pick.
 */
using EvdeNor.SlotConfig;
using System.Text;

namespace slot.LuckyWinnie
{
    class SymbolGridArray5x4 : GridItemPicker<Symbol>
    {
        /// <summary>
        /// Base wild. Cells are matched against it, wildx2 and wildx3 with ==.
        /// </summary>
        Symbol wild;
        public Symbol wildx2;
        public Symbol wildx3;

        Symbol[,] extGrid;

        public SymbolGridArray5x4()
        {
        }

        /// <summary>
        /// Gives the two variants ids just past twice the symbol count. For example, symbolCount 10
        /// gives wildx2 id 20 and wildx3 id 21.
        /// </summary>
        public void Setup(int symbolCount, Symbol wild)
        {
            this.wild = wild;
            wildx2 = FillWith(wild);
            wildx2.id = symbolCount * 2;
            wildx3= FillWith(wild);
            wildx3.id = symbolCount * 2+1;
            extGrid = new Symbol[5, 4];
        }
        /// <summary>
        /// Copies the pay mode, paytable, type and wild multiplier of the given symbol but not its
        /// id, so the caller must set the id afterwards.
        /// </summary>
        Symbol FillWith(Symbol wild)
        {
            return new Symbol { payMode = wild.payMode, paytable = wild.paytable, type = wild.type, wildMultiplier = wild.wildMultiplier };
        }
        /// <summary>
        /// Reads straight from extGrid, so a cell that was cleared or never filled returns null.
        /// </summary>
        public override Symbol this[int x, int y]
        {
            get
            {
                return extGrid[x, y];
            }
        }
        /// <summary>
        /// Turns every wildx2 or wildx3 cell back into the base wild and leaves all other cells as
        /// they are.
        /// </summary>
        public void ChangeWildxnToWild()
        {
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    if (extGrid[x, y] == wildx2|| extGrid[x, y] == wildx3)
                    {
                        extGrid[x, y] = wild;
                    }
                }
            }
        }
        /// <summary>
        /// Moves one level up the wild ladder: wild becomes wildx2, wildx2 becomes wildx3, and
        /// wildx3 stays wildx3. Any non-wild symbol becomes the plain wild.
        /// </summary>
        public Symbol SwitchXn(Symbol origin)
        {
            if (origin == wild)
            {
                return wildx2;
            }else if (origin == wildx2)
            {
                return wildx3;
            }else if(origin == wildx3)
            {
                return wildx3;
            }
            else
            {
                return wild;
            }
        }
        public void Clear()
        {
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    extGrid[x, y] = null;
                }
            }
        }
        /// <summary>
        /// For each cell: an empty cell takes the incoming symbol. An incoming base wild upgrades
        /// the held symbol through SwitchXn. A held wild of any level is kept. Otherwise the
        /// incoming symbol replaces the held one. Example: a cell holds a wild, and wilds land on
        /// the next three merges; it becomes wildx2, then wildx3, then stays wildx3.
        /// </summary>
        public void SuperimposeForFreeSpin(SymbolGrid grid)
        {
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    Symbol origin = extGrid[x, y];
                    Symbol inc = grid[x, y];
                    if (origin == null)
                    {
                        extGrid[x, y] = inc;
                        continue;
                    }
                    // Only the base wild triggers an upgrade. An incoming wildx2 or wildx3 falls
                    // through to the checks below.
                    if (inc == wild)
                    {
                        extGrid[x, y] = SwitchXn(origin);
                        continue;
                    }
                    if(origin==wild|| origin == wildx2 || origin == wildx3)
                    {
                        continue;
                    }
                    extGrid[x, y] = inc;
                }
            }

        }

        public Symbol Pick(int x, int y)
        {
            return this[x, y];
        }

        /// <summary>
        /// Writes the rows from y = 3 down to y = 0, so the top row comes first. Each id is
        /// followed by a comma and each row ends with a newline. Every cell must be filled, because
        /// the id is read from each picked symbol.
        /// </summary>
        public string ToGridString()
        {
            var builder = new StringBuilder();
            for (int y = 3; y >= 0; y--)
            {
                for (int x = 0; x < 5; x++)
                {
                    builder.Append(Pick(x, y).id + ",");
                }
                builder.Append("\n");
            }
            return builder.ToString();
        }
    }
}
