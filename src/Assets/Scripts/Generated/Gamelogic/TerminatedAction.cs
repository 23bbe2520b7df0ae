/*
 * Base FSM action that runs a subclass-supplied action followed by a step that sets finished. Each
 * update, the state finishes once that flag is set, or terminates the running action when the spin
 * button is pressed.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

public abstract class TerminatedAction : GameStateFsmAction 
{
	protected bool finished;

	protected abstract ExecutingAction GetAction();

	protected ExecutingAction terminatedAction;

	public override void OnEnter()
	{
		base.OnEnter();
		finished = false;
		
		terminatedAction = GetAction();
		if (terminatedAction != null)
		{
			var newAction = new LinearMultyAction(terminatedAction, new FunctionalityAction(() => finished = true));		
            newAction.Execute();
		}
		else
		{
            // With no action, finished is set at once, so the next update finishes the state.
            finished = true;
		}
	}

	protected virtual void TerminationUpdate()
	{
		if (finished)
		{
			FinishState();
		}
		else if (spinButtonController.Pressed) //when button pressed stop animation
		{
            terminatedAction.BreakConnections();
			((ITerminated)terminatedAction).Terminate ();
			FinishState();
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate ();
		TerminationUpdate();
	}
}
