/*
 * Condition that is true when a spin needs extra presentation: a special win class, a diamond
 * level-up, entering or leaving free spins, a bonus-game line or a starburst line.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfNeedToBlockButton : ConditionState
{
    protected override bool Condition()
	{
	    var gameLogic = GameContext.GameLogic;
	    var spinResult = gameLogic.SpinResult;
	    var diamonds = gameLogic.Diamonds;
		// The || chain stops at the first true check, so later helpers may never run.
		return HasWin(spinResult) || NextLevel(diamonds) || FreeSpinsChange(gameLogic) || WillMiniGame(gameLogic)
            || (spinResult.StarburstLine!=null);
	}

    private bool WillMiniGame(GameLogicWrapper gameLogic)
    {
        return gameLogic.SpinResult.BonusGameLine != null;
    }

    private bool FreeSpinsChange(GameLogicWrapper gameLogic)
    {
        return gameLogic.IsEnteringToFreeSpinMode || gameLogic.IsExitingFromFreeSpinMode;
    }

    private bool NextLevel(Diamonds diamonds)
    {
        return diamonds.IsMoveToNextLevel;
    }

    /// <summary>
    /// Returns true at the first win with an advertise, five-of-a-kind, big, extra big or ultra big
    /// class. Other classes are skipped, and an empty TotalWin gives false.
    /// </summary>
    private bool HasWin(SpinResult spinResult)
    {
        foreach (var win in spinResult.TotalWin)
        {
            if (win.classWin == global::GameLogic.GameClassWin.cwAdvertise) return true;
            if (win.classWin == global::GameLogic.GameClassWin.cw5OfKind) return true;
            if (win.classWin == global::GameLogic.GameClassWin.cwBig || win.classWin == global::GameLogic.GameClassWin.cwExtraBig || win.classWin == global::GameLogic.GameClassWin.cwUltraBig) return true;
        }
        return false;
    }
}
