namespace GameLogic
{
    /// <summary>
    /// Game modes; gsNormal shares gsBasic's value, so the two compare equal.
    /// </summary>
    public enum GameState
    {
        gsBasic = 0,
        gsNormal = gsBasic,
        gsFreespin = 1
    }
}
