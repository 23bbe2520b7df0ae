/// <summary>
/// Wraps the base ad popup without changing its behaviour, and after each show, install or cancel
/// it sends an analytics event named with the current turn. The codes are 8 for show, 9 for install
/// and 10 for cancel.
/// </summary>
public class WheelOfFortuneBonusGamePopup : BonusGamePopup
{
    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        var spin = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Cancel_{0}", spin), 10);
    }

    protected override void OnInstallButtonClick()
    {
        base.OnInstallButtonClick();
        var spin = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Click_{0}", spin), 9);
    }

    public override void Show()
    {
        base.Show();
        var spin = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Wheel_Ad_Show_{0}", spin), 8);
    }
}
