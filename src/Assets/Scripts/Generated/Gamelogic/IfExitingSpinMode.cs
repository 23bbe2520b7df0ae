/*
 * Condition that is true while the game logic is leaving free-spin mode.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfExitingSpinMode : ConditionState
{
	protected override bool Condition()
	{
		return GameLogic.IsExitingFromFreeSpinMode;
	}
}
