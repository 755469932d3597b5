/*
 * Writes a symbol into one reel cell of a grid. The base setter hands the symbol and the pool to
 * the cell. SnowWhiteCellSetter adds SetReelCell1, which for a few configured symbols draws one
 * symbol's pooled content while storing a different logical symbol on the cell.
 */
namespace slotgame.toolkit
{
    public class ReelCellSetter
    {
        public SymbolCellPool symbolCellPool;

        public virtual void SetReelCell(ViewComponentGrid<SlotGameSymbol> symbols, EvdeNor.SlotConfig.Symbol symbol, int x, int y)
        {
            symbols.Pick(x, y).SetSymbol(symbol, symbolCellPool);
        }
    }

    public class SnowWhiteCellSetter : ReelCellSetter
    {
        public EvdeNor.SlotConfig.SnowWhiteSlotConfig slotConfig;

        private void SetCell(SlotGameSymbol gameSymbol, EvdeNor.SlotConfig.Symbol symbol,
            EvdeNor.SlotConfig.Symbol realSymbol)
        {
            // The cell's old content goes back to the pool before new content for the drawn symbol
            // is taken from it and parented under the cell.
            gameSymbol.RollbackContent();
            gameSymbol.ReturnCellContent(symbolCellPool);
            // The stored symbol differs from the drawn one, so later reads of gameSymbol.symbol
            // see realSymbol.
            gameSymbol.symbol = realSymbol;
            gameSymbol.SetCellContent(symbolCellPool.New(symbol.id, gameSymbol.transform));
        }

        public void SetReelCell1(ViewComponentGrid<SlotGameSymbol> symbols, EvdeNor.SlotConfig.Symbol symbol, int x, int y)
        {
            // Any of the three GlodDwarf variants is recorded as MaxDwarf and WildWoMan is
            // recorded as Wild; every other symbol goes through the base setter unchanged.
            if (symbol == slotConfig.GlodDwarf_1 ||
                symbol == slotConfig.GlodDwarf_2 ||
                symbol == slotConfig.GlodDwarf_3)
            {
                SetCell(symbols.Pick(x, y), symbol, slotConfig.MaxDwarf);
            }
            else if (symbol == slotConfig.WildWoMan)
            {
                SetCell(symbols.Pick(x, y), symbol, slotConfig.Wild);
            }
            else
            {
                base.SetReelCell(symbols, symbol, x, y);
            }
        }
    }
}
