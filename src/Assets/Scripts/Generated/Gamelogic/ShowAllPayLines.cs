using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowAllPayLines : TerminatedAction
{
    protected override ExecutingAction GetAction()
	{
	    var gameLogic = GameLogic;
	    var spinResult = gameLogic.SpinResult;
		return winVisualiser.GetShowAllLinesAction(spinResult);
	}
}
