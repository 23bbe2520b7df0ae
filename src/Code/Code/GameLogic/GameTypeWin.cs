namespace GameLogic
{
    /// <summary>
    /// Win types; wtPayline and wtCoins share wtBetline's value and compare equal to it.
    /// </summary>
    public enum GameTypeWin
    {
        wtBetline = 0,
        wtPayline = wtBetline,
        wtCoins = wtBetline,
        wtFreespin = 1,
        wtAdvertise = 2,
        wtMulti = 3,
        wtExperience = 4,
        wtBonusGame = 5
    }
}
