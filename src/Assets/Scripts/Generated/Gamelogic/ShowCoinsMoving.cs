/*
 * Starts the coin-movement animation chain for the spin's total win, then finishes the state at
 * once without waiting for it.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowCoinsMoving : GameStateFsmAction
{
	public override void OnEnter()
	{
		base.OnEnter();

		var spinResult = GameLogic.SpinResult;
        var animation = new LinearMultyAction(coinsController.GetShowCoinsMovingAction(spinResult.TotalWin));
        animation.Execute();

	    FinishState();
	}
}
