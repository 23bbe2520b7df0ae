using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfSpinButtonPressed : ConditionState
{
    protected override bool Condition()
    {
        
        var result = spinButtonController.Pressed
            || (GameContext.GameLogic.SpinResult.StarburstLine!=null);

        return result;
    }
}
