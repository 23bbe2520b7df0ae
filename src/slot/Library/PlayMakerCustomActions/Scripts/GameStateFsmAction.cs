/*
 * Base for the slot state actions. Its shared UI and controller references are static: Initialize
 * fills them once, and every subclass uses them. A subclass calls FinishState, and the next
 * OnUpdate sends finishedEvent, if one is set, and finishes the action. This defers a finish
 * requested from an event handler to the update loop.
 */
using HutongGames.PlayMaker;

public abstract class GameStateFsmAction: FsmStateAction
{
	public FsmEvent finishedEvent;
	protected static UIBridge game;
	protected static MinigamesManager minigamesManager;
	protected static BetController betController;
	protected static CoinsController coinsController;
	protected static DiamondsController diamondsController;
	protected bool needFinish;
	protected static RatePopup ratePopup;
	protected static SlotsController slotsController;
	protected static SpinButtonController spinButtonController;
	protected static SpinLeftPopup spinLeftPopup;
	protected static WinVisualiser winVisualiser;
	protected static WinPopup winPopup;
	protected static AdvertisementController advertisementController;
	protected static Background background;

	protected GameLogicWrapper GameLogic
	{
		get
		{
			return GameContext.GameLogic;
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Cleared on both enter and exit so a pending finish never carries into the next run of
		// the state.
		needFinish = false;
	}

	public override void OnExit()
	{
		base.OnExit();
		needFinish = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (needFinish)
		{
            if(finishedEvent != null)
                Fsm.Event(finishedEvent);
			Finish ();
		}
	}

	protected void FinishState()
	{
		needFinish = true;
	}
}
