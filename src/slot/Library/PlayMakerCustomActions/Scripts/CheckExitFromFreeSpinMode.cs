/*
 * Acts as a PlayMaker state action for the move from free spins back to normal play. When the next
 * mode is normal and the current one is free spin, it turns free-spin mode off on the reels and
 * background. It then shows the free-spins outro with the subtotal win and finishes the state only
 * after that popup is hidden. In every other case it finishes the state immediately.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class CheckExitFromFreeSpinMode:GameStateFsmAction
{
    public override void OnEnter()
    {
		base.OnEnter();
		if ((GameLogic.NextGameMode == global::GameLogic.GameState.gsNormal)
		&&(GameLogic.GameMode == global::GameLogic.GameState.gsFreespin))
		{
		    slotsController.SetFreeSpinMode(false);
		    background.SetFreeSpinMode(false);
            // FinishState is the chain's second step, so it runs only after the popup step calls
            // InvokeNextActions.
            LinearMultyAction action = new LinearMultyAction(
				new ShowFinishFreeSpinPopupAction(winPopup, GameLogic.SubTotalWin),
			    new FunctionalityAction(FinishState)
			);
		    action.Execute();
		}
		else
		{
			FinishState();
		}
    }

    /// <summary>
    /// Acts as a chain step that completes when the win popup raises HideWinPopup.
    /// </summary>
    private class ShowFinishFreeSpinPopupAction : ExecutingAction
    {
        private readonly int coins;
        private readonly WinPopup popup;

        public ShowFinishFreeSpinPopupAction(WinPopup popup, int coins)
        {
            this.popup = popup;
            this.coins = coins;
        }

        public override void Execute()
        {
			popup.HideWinPopup += Popup_Hided;
            popup.FreeSpinsOutro(coins);
        }

        private void Popup_Hided(object sender, WinPopup.HideWinPopupArgs hideWinPopupArgs)
        {
            // The handler removes itself, so a later hide of the same popup can't advance this
            // chain a second time.
            popup.HideWinPopup -= Popup_Hided;
            InvokeNextActions();
        }
    }
}
