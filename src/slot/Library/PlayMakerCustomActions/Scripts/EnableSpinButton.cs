/*
 * Sets the spin button to the configured state and then finishes. The double button is updated to
 * match only when the state actually changes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class EnableSpinButton: GameStateFsmAction
{
	public FsmBool enable;

    public override void OnEnter()
    {
		base.OnEnter();
		if (spinButtonController.IsButtonEnable != enable.Value)
		{
			spinButtonController.IsButtonEnable = enable.Value;
			coinsController.TryEnableDoubleButton(enable.Value);
		}
		FinishState();
    }
}
