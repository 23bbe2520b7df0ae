namespace GameLogic
{
    /// <summary>
    /// A win class with a value, a min and a max, as setDistribute takes them.
    /// </summary>
    public struct GameClassWinAndValue
    {
        public GameClassWin type;
        public int value;
        public int min_value;
        public int max_value;
    }
}
