/*
 * True when either the current or the next game mode is free spin, so the spin that switches modes
 * also counts.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfFreeSpinMode : ConditionState
{
	protected override bool Condition()
	{
		return GameContext.GameLogic.GameMode == global::GameLogic.GameState.gsFreespin
                || GameContext.GameLogic.NextGameMode == global::GameLogic.GameState.gsFreespin;
	}
}
