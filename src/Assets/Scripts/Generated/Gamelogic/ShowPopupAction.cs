/*
 * Executing action that shows the win popup for one win class and value, then continues the chain
 * when the popup reports that class as hidden.
 */
using Dranera.Unity.Actions;

public class ShowPopupAction : ExecutingAction
{
    private readonly GameLogic.GameClassWin classWin;
    private readonly int value;
    private readonly WinPopup winPopup;

    public ShowPopupAction(WinPopup winPopup, GameLogic.GameClassWin classWin, int value)
    {
        this.winPopup = winPopup;
        this.classWin = classWin;
        this.value = value;
    }

    public override void Execute()
    {
        this.winPopup.HideWinPopup += WinPopup_Hided;
        this.winPopup.Show(classWin, value);
    }

    private void WinPopup_Hided(object sender, WinPopup.HideWinPopupArgs e)
    {
        // Hide events for other win classes are ignored. The handler stays subscribed until its
        // own class hides.
        if (e.ClassWin == classWin)
        {
            this.winPopup.HideWinPopup -= WinPopup_Hided;
            InvokeNextActions();
        }
    }
}
