/*
 * Enables the spin button and waits until it is pressed, then clears the press flag and finishes.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class Idle: GameStateFsmAction
{
    public override void OnEnter()
    {
		base.OnEnter();
		betController.UpdateView();
		spinButtonController.IsButtonEnable = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (spinButtonController.Pressed)
		{
			// Cleared so the same press is not read again on a later entry.
			spinButtonController.Pressed = false;
			FinishState ();
        }
    }
}
