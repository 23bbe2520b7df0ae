/*
 * Base PlayMaker action that tests a subclass condition on entry, fires the yes or no event if one
 * is assigned, then finishes.
 */
using HutongGames.PlayMaker;

public abstract class ConditionState : GameStateFsmAction
{
	public FsmEvent yesEvent;
	public FsmEvent noEvent;
	
	protected abstract bool Condition();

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
		
		if (Condition()) 
		{
			FireEvent(yesEvent);
		}
		else
		{
			FireEvent(noEvent);
		}
		
		FinishState();
	}
}
