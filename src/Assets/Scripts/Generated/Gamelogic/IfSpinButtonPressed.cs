/*
 * An FSM condition that holds when the spin button is pressed or the spin result has a starburst
 * line.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfSpinButtonPressed : ConditionState
{
    protected override bool Condition()
    {
        
        return spinButtonController.Pressed
            || (GameContext.GameLogic.SpinResult.StarburstLine!=null);
    }
}
