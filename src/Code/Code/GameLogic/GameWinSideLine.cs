namespace GameLogic
{
    /// <summary>
    /// Which end of a bet line a win is counted from.
    /// </summary>
    public enum GameWinSideLine
    {
        wsLeft,
        wsRight
    }
}
