/*
 * A terminated FSM action that shows one simple pay line, chosen from the spin result by
 * lineIndex, and hides it afterwards when hideLine is set. A press of the spin button cuts the
 * animation short and finishes the state.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowSinglePayLine : TerminatedAction
{
	public FsmInt lineIndex;
	public FsmBool hideLine;

	private bool Hide
	{
		// An unassigned hideLine counts as false.
		get { return hideLine != null && hideLine.Value; }
	}

    protected override ExecutingAction GetAction()
	{
		var spinResult = GameLogic.SpinResult;
		
		// lineIndex must lie inside AllSimpleLines; a value out of range throws.
		var line = spinResult.AllSimpleLines[lineIndex.Value];
		
		return winVisualiser.GetShowSingleLineAction(line, Hide);
	}

    protected override void TerminationUpdate()
    {
        // A hiding line leaves the state as soon as its action is done. In every other case only a
        // button press leaves the state.
        if (finished && Hide)
        {
            FinishState();
        }
        else if(spinButtonController.Pressed) //when button pressed stop animation
        {
            terminatedAction.BreakConnections();
            ((ITerminated)terminatedAction).Terminate();
            FinishState();
        }
    }
}
