/*
 * Shows the spins-left popup and finishes the state immediately.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowSpinsLeft : GameStateFsmAction
{
	public override void OnEnter()
	{
		base.OnEnter();
		spinLeftPopup.Show();
		FinishState();
	}
}
