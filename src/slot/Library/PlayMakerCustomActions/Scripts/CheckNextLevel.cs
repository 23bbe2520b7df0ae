/*
 * Refreshes the diamonds view after a spin and, on a level-up, waits for the level popup to close.
 * On reaching level 3 it shows the rate popup once, tracked in the RatePopup player pref. OnUpdate
 * then finishes the state once that popup is no longer shown.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class CheckNextLevel: GameStateFsmAction
{
    private bool launchPopup;
    private bool shown;

    public override void Awake()
    {
        base.Awake();
        // Any nonzero stored value counts as already shown.
        if (PlayerPrefs.GetInt("RatePopup", 0) == 0)
        {
            shown = false;
        }
		else
		{
            shown = true;
		}
	}

    public override void OnEnter()
    {
		base.OnEnter();
		diamondsController.UpdateView();
		var isNewLevel = diamondsController.CheckNewLevel();
	    if (isNewLevel)
	    {
	        diamondsController.LevelPopup.Hided += LevelPopupOnHided;
	    }
		else
		{
			FinishState();
		}
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // launchPopup keeps the state from finishing before the rate popup has been opened.
        if (launchPopup && !ratePopup.IsShown)
        {
            launchPopup = false;
            shown = true;
            PlayerPrefs.SetInt("RatePopup", 1);
            FinishState();
        }
    }

    private void LevelPopupOnHided()
    {
        diamondsController.LevelPopup.Hided -= LevelPopupOnHided;
        if (!shown && GameLogic.Diamonds.CurrentLevel == 3)
        {
            launchPopup = true;
            ratePopup.Show();
        }
		else
		{
			FinishState();
		}
	}
}
