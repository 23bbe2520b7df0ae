namespace GameLogic
{
    /// <summary>
    /// Sum of all wins of one type, with that type's win class.
    /// </summary>
    public struct GameTotalWinRecord
    {
        public GameTypeWin type;
        public int value;
        public GameClassWin classWin;
    }
}
