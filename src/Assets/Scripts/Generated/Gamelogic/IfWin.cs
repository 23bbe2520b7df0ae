/*
 * Condition that is true when the current spin result reports a win.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfWin : ConditionState
{
	protected override bool Condition()
	{
		return GameContext.GameLogic.SpinResult.IsWin();
	}
}
