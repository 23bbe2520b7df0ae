/*
 * Starts the coin-moving action for the spin's total win and requests a finish as soon as Execute
 * returns.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowCoinsAnimation : GameStateFsmAction
{
    public override void OnEnter()
    {
		base.OnEnter();
		var spinResult = GameContext.GameLogic.SpinResult;
		coinsController.GetShowCoinsMovingAction(spinResult.TotalWin).Execute();
		FinishState();
    }
}
