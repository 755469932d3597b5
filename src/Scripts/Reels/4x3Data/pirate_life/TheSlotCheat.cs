namespace slot.PirateLife
{
    /// <summary>
    /// A developer's cheat: puts a symbol into a reel strip, so that the reel shows it when it stops there.
    /// </summary>
    public class TheSlotCheat
    {
        // One column (a reel strip of symbol ids): the symbol takes the place at that index.
        public void Insert_1_column_1SymbolToWheel(int[] wheel, int index, int symbolId)
        {
            wheel[index] = symbolId;
        }
    }
}
