namespace slotgame.toolkit
{
    /// <summary>
    /// A cell of the reel grid: reel x, row y. Two coordinates of the same cell are equal.
    /// </summary>
    public struct CellCoordinate
    {
        public int x;
        public int y;

        public CellCoordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
