namespace slotgame.toolkit.line
{
    /// <summary>
    /// Tells a payline effect which cells to leave out (their symbols have effects of their own).
    /// </summary>
    public interface PaylineFXExclude
    {
        bool Exclude(int x, int y);
    }
}
