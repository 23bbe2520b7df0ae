namespace GameLogic
{
    /// <summary>
    /// A win class with a percentage and an average win, both doubles.
    /// </summary>
    public struct GameClassWinAndPerc
    {
        public GameClassWin type;
        public double perc;
        public double avgWin;
    }
}
