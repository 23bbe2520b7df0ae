namespace GameLogic
{
    /// <summary>
    /// A cell of a win; win marks whether it belongs to the match.
    /// </summary>
    public struct GameWinCellRecord
    {
        public int col;
        public int row;
        public bool win;
    }
}
