/// <summary>
/// Static globals holding the current game logic wrapper and the current game flow.
/// </summary>
public static class GameContext
{
    #region Properties

    public static GameLogicWrapper GameLogic { get; set; }

    public static GlobalGameFlow CurrentGameFlow { get; set; }

    #endregion
}
