namespace GameLogic
{
    /// <summary>
    /// Enumerates four game logic identifiers.
    /// </summary>
    public enum GameLogicList
    {
        glMythicMaiden,
        glAngler,
        glJackHammer,
        glStarburst
    }
}
