/*
 * An FSM action that runs the visualiser's action for showing all lines of the current spin
 * result.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowAllPayLines : TerminatedAction
{
    protected override ExecutingAction GetAction()
	{
		return winVisualiser.GetShowAllLinesAction(GameLogic.SpinResult);
	}
}
