namespace GameLogic
{
    /// <summary>
    /// Selects the scenario setCurrentScen activates; smPay has priority 2, the others 1.
    /// </summary>
    public enum GameLevelScenType
    {
        smNoInterest,
        sm24h,
        sm4day,
        smPay
    }
}
