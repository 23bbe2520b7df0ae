/*
 * Tells the coins controller to update its win result, then finishes the state immediately.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class UpdateCoinsWinResult : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        coinsController.UpdateWinResult();
        FinishState();
    }
}
