/*
 * Base class of the minigames. A subclass calls ShowResult, which hides the game view and shows
 * the given popup. When that popup hides, the shared minigameFinish popup shows the result. When
 * the minigameFinish popup hides, Finish is raised with the same result. Each handler unsubscribes
 * itself first, so a popup that is shown again later does not call back here.
 */
using System;
using UnityEngine;

public abstract class Minigame : MonoBehaviour, IMinigame
{
    #region Fields

    [SerializeField]
    protected GameObject view;

    private int result;

    private AnimatedWinPopup resultPopup;

    #endregion

    #region Events

    public event EventHandler<MiniGameFinishEventArgs> Finish;

    #endregion

    #region Public

    public abstract void StartGame(int coins, int betLevel);

    #endregion

    #region Privates

    protected void ShowResult(AnimatedWinPopup popup, int shownCoins, int coins)
    {
        view.SetActive(false);
        result = coins;
        resultPopup = popup;
        resultPopup.Hided += ResultPopup_Hided;
        resultPopup.Show(shownCoins);
    }

    private void ResultPopup_Hided()
    {
        resultPopup.Hided -= ResultPopup_Hided;
        PopupsManager.Instance.minigameFinish.Hided += FinishPopup_Hided;
        PopupsManager.Instance.minigameFinish.Show(result);
    }

    private void FinishPopup_Hided()
    {
        PopupsManager.Instance.minigameFinish.Hided -= FinishPopup_Hided;
        // The handler list is copied to a local before the null check, so a handler removed
        // between the check and the call cannot cause a null call.
        var eh = Finish;
        if (eh != null)
        {
            eh(this, new MiniGameFinishEventArgs(result));
        }
    }

    #endregion
}
