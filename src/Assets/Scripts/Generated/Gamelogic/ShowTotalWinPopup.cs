/*
 * An FSM action that, after a spin, queues popups for the spin's wins, plays them one after
 * another and then finishes the state. The order is fixed: first a five-of-a-kind popup, then one
 * win-size popup for a big, extra big or ultra big win, then the advertisement bonus. Each is
 * added only when the spin result's TotalWin holds a matching entry. Each check returns null when
 * nothing matches. FinishState is always added last, so the state still finishes when there are no
 * wins.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using Dranera.Unity.Actions;

[ActionCategory("Multi slot")]
public class ShowTotalWinPopup : GameStateFsmAction
{
	LinearMultyAction action;

	public override void OnEnter() 
	{
		base.OnEnter();

		var spinResult = GameLogic.SpinResult;
        var allActions = new List<ExecutingAction>();

	    var fiveOfKindAction = CheckFiveOfKind(spinResult);
        Logger.LogFormat("Has FiveOfKind win {0}", "GameLogic", fiveOfKindAction!=null);
	    if (fiveOfKindAction != null)
		    allActions.Add(fiveOfKindAction);

	    var winSizeAction = CheckWinSize(spinResult);
        if (winSizeAction != null)
            allActions.Add(winSizeAction);

	    var advertisementAction = CheckAdvertisement(spinResult);
        Logger.LogFormat("Has advertisement win {0}", "GameLogic", advertisementAction!=null);
        if (advertisementAction != null)
            allActions.Add(advertisementAction);

        // Added after the popups, so the state finishes only after the last popup action has
        // completed.
        allActions.Add(new FunctionalityAction(FinishState));

        action = new LinearMultyAction(allActions.ToArray());
		action.Execute();	
	}

    private ExecutingAction CheckAdvertisement(SpinResult spinResult)
    {
        foreach (var win in spinResult.TotalWin)
        {
            // Only the first advertise entry is used.
            if (win.classWin == global::GameLogic.GameClassWin.cwAdvertise)
            {
                 Logger.LogFormat("Has Ad win value:{0} coins:{1}", "GameLogic", win.value, GameLogic.LastAdvertiserCoins);
                // A positive coin amount from the last advertiser picks the constructor that also
                // takes the coins controller. With zero or fewer coins, the plain bonus game
                // action is built instead.
                if (GameLogic.LastAdvertiserCoins > 0)
                {
                    return new ShopBonusGameAction(advertisementController, GameLogic.LastAdvertiserCoins, coinsController, game);
                }
                return new ShopBonusGameAction(advertisementController, game);
            }
        }
        return null;
    }

    private ExecutingAction CheckFiveOfKind(SpinResult spinResult)
    {
        foreach (var win in spinResult.TotalWin)
        {
            if (win.classWin == global::GameLogic.GameClassWin.cw5OfKind)
            {
                // Returns on the first five-of-a-kind entry, so at most one such popup is queued.
                return new ShowPopupAction(winPopup, win.classWin, win.value);
            }
        }
        return null;
    }

    private ExecutingAction CheckWinSize(SpinResult spinResult)
    {
        foreach (var win in spinResult.TotalWin)
        {
            // The first entry of any of the three size classes is shown and later ones are
            // ignored, so at most one size popup is queued.
            if (win.classWin == global::GameLogic.GameClassWin.cwBig
                || win.classWin == global::GameLogic.GameClassWin.cwExtraBig
                || win.classWin == global::GameLogic.GameClassWin.cwUltraBig)
            {
                Logger.LogFormat("Has WinSize win {0}", "GameLogic", win.classWin);
                return new ShowPopupAction(winPopup, win.classWin, win.value);
            }
        }

        return null;
    }
}
