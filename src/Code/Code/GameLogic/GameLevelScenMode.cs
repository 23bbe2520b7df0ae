namespace GameLogic
{
    /// <summary>
    /// GameLevelScen sets this from its config string; any ":" spin part makes it smSpin.
    /// </summary>
    public enum GameLevelScenMode
    {
        smEmpty,
        smPayout,
        smCoins,
        smSpin
    }
}
