/*
 * Bonus kinds held in GameBonusRecord.type.
 */
namespace GameLogic
{
    public enum GameClassBonus
    {
        cbCoins,
        cbBigBetlevel,
        cbExp
    }
}
