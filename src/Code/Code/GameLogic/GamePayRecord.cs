namespace GameLogic
{
    /// <summary>
    /// A pay entry with id, symbol, count, win type and value; the callers shown read type and
    /// value.
    /// </summary>
    public struct GamePayRecord
    {
        public int id;
        public int sym;
        public int num;
        public GameTypeWin type;
        public int value;
    }
}
