/*
 * Writes the spin's simple line count to an FSM int, adding one for a free-spin line: two simple
 * lines plus a free-spin line gives 3.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class InitilizeLinesCount : GameStateFsmAction
{
	public FsmInt linesCount;

	public override void OnEnter()
	{
		base.OnEnter();

		var spinResult = GameLogic.SpinResult;

		var lineCount = spinResult.AllSimpleLines.Count;
		if (spinResult.FreespinLine != null)
			lineCount++;

		linesCount.Value = lineCount;
		FinishState();
	}
}
