namespace GameLogic
{
    /// <summary>
    /// Symbol ids that GameLogicClassic checks for or places on the grid.
    /// </summary>
    public enum GameSym
    {
        symScatter = 0,
        symWild = 1,
        symDiamond = 20,
        symAdvertiser = 21,
        symBonus = 22
    }
}
