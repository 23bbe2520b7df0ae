/*
 * Win classes; GameLogicClassic assigns cwSmall, cw5OfKind, cwFreeSpin, cwAdvertise, cwExpDiamond,
 * cwBonus and cwNone.
 */
namespace GameLogic
{
    public enum GameClassWin
    {
        cwNone,
        cwSmall,
        cwMedium,
        cw5OfKind,
        cwBig,
        cwExtraBig,
        cwUltraBig,
        cwFreeSpin,
        cwNoWin,
        cwNoFreespin,
        cwExpDiamond,
        cwExpSpin,
        cwAdvertise,
        cwBonus
    }
}
