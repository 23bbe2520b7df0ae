/*
 * Runs the level-up popup. Show records coin bonuses through Diamonds.TakeBonus, opens a "level
 * unlocked" view and plays a sound. Each later button press steps through the bonus list, swapping
 * in a coins, max-bet or more-diamonds view filled with that bonus's values. Once the list is used
 * up, the next press plays the hide animation, fades the sound, deactivates the popup and raises
 * Hided. View swaps run as coroutines that play the old view's Close clip, wait for its length,
 * then open the new view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LevelPopup : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected Animation coinsAnimation;

    [SerializeField]
    protected UILabel coinsLabel;

    [SerializeField] 
    protected UILabel currentDiamondsLabel;

    [SerializeField] 
    protected UILabel lastDiamondsLabel;

    [SerializeField]
    protected UILabel levelLabel;

    [SerializeField]
    protected Animation levelUnlockedAnimation;

    [SerializeField]
    protected Animation mainAnimation;

    [SerializeField]
    protected Animation maxBetIncreasedAnimation;

    [SerializeField]
    protected UILabel maxBetLabel;

    [SerializeField]
    protected Animation sameBetMoreDiamondsAnimation;

    [SerializeField]
    protected string soundKey;

    /// <summary>
    /// Bonus list captured in Show; ButtonOnClick reads it, so Show must run first.
    /// </summary>
    private List<GameLogic.GameBonusRecord> bonus;
    private Animation currentAnimation;
    /// <summary>
    /// Index of the next bonus to show; each Show resets it to 0.
    /// </summary>
    private int index;
    #endregion

    #region Methods

    public event Action Hided;
    public event Action CoinsChanged;

    private void OnCoinsChanged()
    {
        var handler = CoinsChanged;
        if (handler != null) handler();
    }

    public void ButtonOnClick()
    {
        // With two bonuses, the first two presses show them and the third press hides the popup.
        if (bonus.Count > index)
        {
            var currentBonus = bonus[index];

            switch (currentBonus.type)
            {
                case GameLogic.GameClassBonus.cbCoins:
                    coinsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                    ChangePopup(coinsAnimation);
                    OnCoinsChanged();
                    break;
                case GameLogic.GameClassBonus.cbBigBetlevel:
                    maxBetLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                    ChangePopup(maxBetIncreasedAnimation);
                    break;
                case GameLogic.GameClassBonus.cbExp:
                    currentDiamondsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                    lastDiamondsLabel.text = currentBonus.lastValue.ToString(CultureInfo.InvariantCulture);
                    ChangePopup(sameBetMoreDiamondsAnimation);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            index++;
        }
        else
        {
            StartCoroutine(Hide());
        }
    }

    public void Show(Diamonds diamonds)
    {
        MasterAudio.PlaySound(soundKey);

        bonus = diamonds.NextLevelBonus;

       // Coin bonuses are credited now, before the views that display them appear.
       diamonds.TakeBonus();

        if (currentAnimation != null)
        {
            currentAnimation.gameObject.SetActive(false);
        }

        levelUnlockedAnimation.gameObject.SetActive(true);
        levelUnlockedAnimation.transform.rotation = Quaternion.identity;

        currentAnimation = levelUnlockedAnimation;

        levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);

        gameObject.SetActive(true);
        mainAnimation.Play("Show");
        index = 0;
    }

    protected IEnumerator ChangeView(Animation oldView, Animation newView)
    {
        var length = oldView.GetClip("Close").length;

        oldView.Play("Close");
        yield return new WaitForSeconds(length);
        // currentAnimation changes only after the wait, so if ChangePopup cancels this partway
        // through, the next swap closes the same old view again.
        currentAnimation = newView;
        oldView.gameObject.SetActive(false);
        newView.gameObject.SetActive(true);
        newView.Play("Open");
    }

    private void ChangePopup(Animation newView)
    {
        // Stopping coroutines first drops any swap that is still waiting on a Close clip.
        StopAllCoroutines();
        StartCoroutine(ChangeView(currentAnimation, newView));
    }

    private IEnumerator Hide()
    {
        var length = mainAnimation.GetClip("Hide").length;

        mainAnimation.Play("Hide");

        // The fade uses the Hide clip's length, so the sound and the animation end together.
        MasterAudio.FadeOutAllOfSound(soundKey, length);

        yield return new WaitForSeconds(length);

        gameObject.SetActive(false);

        OnHided();
    }

    private void OnHided()
    {
        var handler = Hided;
        if (handler != null) handler();
    }

    #endregion
}
