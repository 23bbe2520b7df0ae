/*
 * Acts as a PlayMaker state action that switches the reels and background into free-spin mode. It
 * then finishes the state, first showing a win popup if the spin result contains a free-spin win,
 * so FinishState waits for that popup.
 */
using System.Collections.Generic;
using Dranera.Unity.Actions;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowFreeSpinsIntro: GameStateFsmAction
{
    public override void OnEnter()
    {
		base.OnEnter();
        slotsController.SetFreeSpinMode(true);
        background.SetFreeSpinMode(true);

		var actions = new List<ExecutingAction>();
		var spinResult = GameLogic.SpinResult;

		// When this returns null, the chain holds only FinishState, and the state ends at once.
		var action = CheckFreeSpin(spinResult);
		if(action != null)
		actions.Add(action);

		actions.Add(new FunctionalityAction(FinishState));
		var multyAction = new LinearMultyAction(actions.ToArray());
		multyAction.Execute();
    }

    /// <summary>
    /// Only the first free-spin entry in TotalWin produces a popup. A result that holds only line
    /// wins returns null.
    /// </summary>
    private ExecutingAction CheckFreeSpin(SpinResult spinResult)
    {
        foreach (var resultWin in spinResult.TotalWin)
        {
            if (resultWin.classWin == global::GameLogic.GameClassWin.cwFreeSpin)
            {
                return new ShowPopupAction(winPopup, resultWin.classWin, resultWin.value);
            }
        }
        return null;
    }
}
