/*
 * An FSM action that starts a spin when the player can afford one, and otherwise shows the
 * out-of-coins popup, fires noCoins and finishes. While the reels animate, the first spin button
 * press stops them early. The state finishes when the slots controller raises AnimationFinish.
 * pressProcessed stops a press from being handled more than once per spin.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowSpinningAnimation : GameStateFsmAction
{
	private bool pressProcessed = true;
	public FsmEvent noCoins;

	private void FireEvent(FsmEvent fsmEvent)
	{
		if (fsmEvent != null)
		{
			Fsm.Event(fsmEvent);
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();

		//init
		pressProcessed = false;

		var canSpin = GameLogic.CheckSpinOpportunity();
		betController.UpdateView();

		if (canSpin)
		{
			// play
			Spin();
		}
		else
		{
            coinsController.ShowOutOfCoinsPopup();

			// Marking the press as handled keeps OnUpdate from calling Stop for reels that never
			// started.
			pressProcessed = true;

			// exit
			FireEvent(noCoins);
			FinishState();
		}

		//reset
		spinButtonController.Pressed = false;
	}

	private void Spin()
	{
		var spin = GameLogic.Spin();
		
		// The handler unsubscribes itself when it runs, so handlers do not pile up from one spin
		// to the next.
		slotsController.AnimationFinish += SlotsController_AnimationFinish;
		// Only the dramatic path also receives the column that holds the second scatter.
		if (spin.NeedToPlayDramaticAnimation)
		{
			slotsController.AnimateDramatically(spin.Columns, spin.ColumnNumberWithSecondScatter);
		}
		else
		{
			slotsController.Animate(spin.Columns);
		}

		diamondsController.ShowDiamondsMovingFromSpinButton();
        coinsController.UpdateView();
	}

	private void Stop()
	{
		// Set first, so a press seen on later frames of the same spin does not call Stop again.
		pressProcessed = true;
		
		slotsController.Stop();

		spinButtonController.Pressed = false;
        spinButtonController.IsButtonEnable = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate ();

		if (spinButtonController.Pressed && !pressProcessed)
		{
			Stop();
		}
	}

	void SlotsController_AnimationFinish()
	{
		slotsController.AnimationFinish -= SlotsController_AnimationFinish;
		FinishState();
	}
}
