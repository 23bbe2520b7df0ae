/*
 * On entry, counts the simple pay lines in the current spin result and sends the matching event:
 * none, one or several.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class EstimatePayLinesCount : GameStateFsmAction
{
	public FsmEvent noLinesEvent;
	public FsmEvent singleLineEvent;
	public FsmEvent multyLinesEvent;

	void FireEvent(FsmEvent fsmEvent)
	{
		if (fsmEvent != null)
		{
			Fsm.Event(fsmEvent);
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();

		var spinResult = GameLogic.SpinResult;
		int lineCount = spinResult.AllSimpleLines.Count;
		// Three lines send multyLinesEvent, one sends singleLineEvent and zero sends noLinesEvent.
		// The state finishes even when the event is unassigned.
		if (lineCount > 0)
		{
		    if (lineCount > 1)
		    {
			    FireEvent(multyLinesEvent);
		    }
			else
			{
				FireEvent(singleLineEvent);
			}
		}
		else
		{
			FireEvent(noLinesEvent);
		}

		FinishState();
	}
}
