/*
 * Drives the diamond view. Initialize must run first: it stores the Diamonds logic object that
 * every other method reads and binds the progress bar and level label to it. The win and spin
 * coroutines each start their animations, ask the logic for an operation id, wait delayBeforeFX,
 * play sound and particles, finish the operation and refresh the view. CheckNewLevel is called
 * separately to open the level popup.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class DiamondsController : MonoBehaviour
{
    #region Fields

    [SerializeField] 
    protected float animationDuration;

    [SerializeField]
    protected float delayBeforeFX;

    [SerializeField]
    protected DiamondsAnimation diamondsAnimation;

    [SerializeField]
    protected DiamondsAnimationsRow[] diamondsAnimationsRows;

    [SerializeField]
    protected ParticleSystem diamondsFX;

    [SerializeField]
    protected UILabel levelLabel;

    [SerializeField]
    protected DiamondsProgressBar progressBar;

    private Diamonds diamonds;
    #endregion

    #region Properties

    public LevelPopup LevelPopup
    {
        get { return PopupsManager.Instance.levelPopup; }
    }

    #endregion

    #region Methods
    public bool CheckNewLevel()
    {
        // Only a pending level-up shows the popup and sends an event named after the level, e.g.
        // Level_5 when CurrentLevel is 5. The return value tells the caller whether a popup
        // opened.
        if (diamonds.IsMoveToNextLevel)
        {
            LevelPopup.Show(diamonds);
            SlibBridge.SendEvent(string.Format("Level_{0}", diamonds.CurrentLevel), 0);

            return true;
        }

        return false;
    }

    public void Initialize(Diamonds diamondsLogic)
    {
        diamonds = diamondsLogic;
        progressBar.Initialize(diamonds);
        SetLevelLabel();
    }

    public void ShowCardsAnimations(GameLogic.GameWinRecord gameWinRecord)
    {
        StartCoroutine(ShowCardsAnimationsCoroutine(gameWinRecord));
    }
    public void ShowDiamondsMovingFromSpinButton()
    {
        var diamondsForSpin = diamonds.DiamondsForSpin;

        if (diamondsForSpin > 0)
        {
            StartCoroutine(ShowMovingFromSpinCoroutine());
        }
    }
    public void UpdateView()
    {
        progressBar.UpdateView();
        SetLevelLabel();
    }

    private void SetLevelLabel()
    {
        levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator ShowCardsAnimationsCoroutine(GameLogic.GameWinRecord gameWinRecord)
    {
        var animationRate = diamonds.RateForDiamond;

        foreach (var cell in gameWinRecord.cells)
        {
            if (cell.win) 
            {
                // Rows are flipped: cell.row 0 uses diamondsAnimationsRows[2] and row 2 uses [0].
                // The array therefore needs three rows, each with a card animation for every
                // column.
                diamondsAnimationsRows[2 - cell.row].cardsAnimations[cell.col].Show(animationRate);
            }
        }
        // An id of zero or less skips the delay, effects and FinishOperation, but the view still
        // updates.
        var id= diamonds.StartExpFromCards();
        if (id > 0)
        {
            yield return new WaitForSeconds(delayBeforeFX);
            MasterAudio.PlaySound(Constants.Audio.FX_DIAMONS_ADD);
            diamondsFX.Play(true);
            diamonds.FinishOperation(id);
        }

        UpdateView();
    }

    private IEnumerator ShowMovingFromSpinCoroutine()
    {
        var animationRate = diamonds.RateForSpin;

        diamondsAnimation.Show(animationRate);

        var id = diamonds.StartExpFromSpin();
        if (id > 0)
        {
            // The effects and the view update wait for this delay, so the diamonds animation
            // started above plays first.
            yield return new WaitForSeconds(delayBeforeFX);

            MasterAudio.PlaySound(Constants.Audio.FX_DIAMONS_ADD);
            diamondsFX.Play(true);
            diamonds.FinishOperation(id);
            UpdateView();

            // Keeps the coroutine running for animationDuration after the view refresh.
            yield return new WaitForSeconds(animationDuration);
        }
    }

    #endregion
}
