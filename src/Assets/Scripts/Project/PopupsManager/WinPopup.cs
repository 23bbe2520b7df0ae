/*
 * Routes a win class to one of six AnimatedWinPopup splashes. Each splash's Hided event becomes a
 * HideWinPopup event carrying a win class. Show stores the class before showing, so the later hide
 * reports the class from the most recent Show. FreeSpinsOutro does not store a class, so its hide
 * reports whichever class Show last stored. cwAdvertise stores the class but shows nothing, and
 * any unlisted class throws.
 */
using System;
using System.Collections;
using UnityEngine;

public class WinPopup : MonoBehaviour
{
    [SerializeField]
    protected AnimatedWinPopup freeSpinsOutroSplash;

    [SerializeField]
    protected AnimatedWinPopup freeSpinsIntroSplash;

    [SerializeField]
    protected AnimatedWinPopup bigWinSplash;

    [SerializeField]
    protected AnimatedWinPopup fiveOfAKindSplash;

    [SerializeField]
    protected AnimatedWinPopup megaWinSplash;
    
    [SerializeField]
    protected AnimatedWinPopup ultraWinSplash;

    /// <summary>
    /// Shared by Show and OnHided; it holds the class from the latest Show call.
    /// </summary>
    private GameLogic.GameClassWin classWin;
    public event EventHandler<HideWinPopupArgs> HideWinPopup;

    private void OnHideWinPopup(HideWinPopupArgs e)
    {
        var eh = HideWinPopup;
        if (eh != null)
        {
            eh(this, e);
        }
    }

    #region Mono

    protected void Start()
    {
        // All six splashes feed one handler, so the event does not say which splash hid, only the
        // stored class.
        bigWinSplash.Hided += Splash_Hided;
        fiveOfAKindSplash.Hided += Splash_Hided;
        megaWinSplash.Hided += Splash_Hided;
        ultraWinSplash.Hided += Splash_Hided;
        freeSpinsIntroSplash.Hided += Splash_Hided;
        freeSpinsOutroSplash.Hided += Splash_Hided;
    }

    #endregion

    public void Show(GameLogic.GameClassWin classWin, int value)
    {
        Logger.LogFormat("Show win popup {0}", "UI", classWin);
        this.classWin = classWin;
        switch (classWin)
        {
            case GameLogic.GameClassWin.cwBig:
                bigWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwExtraBig:
                megaWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwUltraBig:
                ultraWinSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cw5OfKind:
                fiveOfAKindSplash.Show(value);
                break;

            case GameLogic.GameClassWin.cwFreeSpin:
                freeSpinsIntroSplash.Show(value);
                break;

            // No splash is shown in this case, so no hide event follows from it.
            case GameLogic.GameClassWin.cwAdvertise:
                break;
            default:
                throw new ArgumentOutOfRangeException("classWin");
        }
    }

    public void FreeSpinsOutro(int number)
    {
        freeSpinsOutroSplash.Show(number);
    }

    private void Splash_Hided()
    {
        OnHided();
    }

    protected void OnHided()
    {
        // Each hide raises a fresh args object holding the stored class.
        OnHideWinPopup(new HideWinPopupArgs
                       {
                           ClassWin = classWin
                       });
    }

    /// <summary>
    /// Waits one frame, then raises the hide event, when run as a coroutine.
    /// </summary>
    protected IEnumerator HideCorutine()
    {
        yield return null;
        OnHided();
    }

    #region Nested type: HideWinPopupArgs

    /// <summary>
    /// Event data naming the win class reported for the hidden splash.
    /// </summary>
    public class HideWinPopupArgs : EventArgs
    {
        public GameLogic.GameClassWin ClassWin { get; set; }
    }

    #endregion
}
