/*
 * Runs a pick-a-card screen driven by a legacy Animation clip and its animation events. Showing a
 * coins or bonus-game card puts that card's face on every front, plays the intro sound and
 * activates the object. An animation event pauses the clip for selection. A button click reveals
 * only the chosen panel and resumes the clip, and a later event starts the bonus description's
 * timer. The view hides when the coins OK button is pressed or the bonus timer ends: the main
 * music is restored, the object is deactivated and Hided is raised.
 */
using System;
using UnityEngine;

public class CardsOfFateView : MonoBehaviour
{
    [SerializeField]
    protected UILabel[] cardsNames;

    [SerializeField]
    protected UISprite[] cardsFronts;

    [SerializeField]
    protected UIButton[] cardsButtons;

    [SerializeField]
    protected UIPanel[] cardsPanels;

    [SerializeField]
    protected BonusGameCardDescriptionView bonusGameCardDescription;

    [SerializeField]
    protected CoinsCardDescriptionView coinsCardDescription;

    private Animation cachedAnimation;

    /// <summary>
    /// Moves from IntroAnimation to Selection when the clip pauses, then to OutroAnimation after a
    /// pick; animation events and clicks check it.
    /// </summary>
    private State currentState;

    public event Action Hided;

    public Animation CachedAnimation
    {
        get
        {
            if (cachedAnimation == null) {
                cachedAnimation = animation;
            }
            return cachedAnimation;
        }
    }

    /// <summary>
    /// Buttons 0 to 4 map to card indexes 0 to 4, so at least five buttons are needed.
    /// </summary>
    private void Subscribe()
    {
        Subscribe(cardsButtons[0], Button1Click);
        Subscribe(cardsButtons[1], Button2Click);
        Subscribe(cardsButtons[2], Button3Click);
        Subscribe(cardsButtons[3], Button4Click);
        Subscribe(cardsButtons[4], Button5Click);
    }

    protected void Start()
    {
        Subscribe();

        coinsCardDescription.OkButtonClick += CoinsCardDescription_OkButtonClick;
        bonusGameCardDescription.InstallButtonClick += BonusGameCardDescription_InstallButtonClick;
        bonusGameCardDescription.TimeFinished += BonusGameCardDescription_TimeFinished;
    }

    /// <summary>
    /// Sends an event whose name includes the current turn, then launches a sync.
    /// </summary>
    private void BonusGameCardDescription_InstallButtonClick()
    {
        SlibBridge.SendEvent(string.Format("CardsAd_{0}_Click", GameContext.GameLogic.Turn), 3L);
        SlibBridge.LaunchSync();
    }

    private void BonusGameCardDescription_TimeFinished()
    {
        Hide();
    }

    private void CoinsCardDescription_OkButtonClick()
    {
        StopAllCoroutines();
        Hide();
    }

    /// <summary>
    /// Restores the main playlist and hides both descriptions, whichever card was shown.
    /// </summary>
    private void Hide()
    {
        MasterAudio.ChangePlaylistByName(Constants.Audio.MUSIC, true);

        gameObject.SetActive(false);
        bonusGameCardDescription.Hide();
        coinsCardDescription.Hide();
        OnHided();
    }

    private void OnHided()
    {
        var handler = Hided;
        if (handler != null) {
            handler();
        }
    }

    /// <summary>
    /// Every front and label gets the same card, so any pick reveals it.
    /// </summary>
    private void InitializeCards(CardOfFate card)
    {
        foreach (var sprite in cardsFronts) {
            sprite.spriteName = card.spriteName;
        }

        foreach (var label in cardsNames) {
            label.text = card.nameKey;
        }
    }

    private void PrepareAnimation(CardOfFate card)
    {
        InitializeCards(card);

        currentState = State.IntroAnimation;
        MasterAudio.PlaySound(Constants.Audio.CARDS_OF_FATE_INTRO_FX);

    }

    /// <summary>
    /// The description is filled in before the object is activated.
    /// </summary>
    public void ShowCoinsCard(CoinsCardOfFate card, int coins)
    {
        PrepareAnimation(card);

        coinsCardDescription.Show(card, coins);

        gameObject.SetActive(true);
    }

    public void ShowGameCard(CardOfFate card, SyncGameInfo info)
    {
        PrepareAnimation(card);

        bonusGameCardDescription.Show(card, info);

        gameObject.SetActive(true);
    }

    public void OnPlayFrameSoundAnimationEvent()
    {
        MasterAudio.PlaySound(Constants.Audio.FIREBALL_IMPACT);

    }

    /// <summary>
    /// Starts the timer with 180 only after a pick and only while the bonus description is shown;
    /// coins cards get no timer.
    /// </summary>
    public void OnCardShownAnimationEvent()
    {
        if (currentState == State.OutroAnimation && bonusGameCardDescription.IsShown) {
            bonusGameCardDescription.StartTimer(180);
        }
    }

    /// <summary>
    /// A speed of zero holds the clip on the selection frame. If a card was already picked during
    /// the intro, the state is OutroAnimation and the clip keeps playing.
    /// </summary>
    public void OnChooseCardAnimationEvent()
    {
        if (currentState == State.IntroAnimation) {
            CachedAnimation[CachedAnimation.clip.name].speed = 0;
            currentState = State.Selection;
        }
    }

    public void OnChangeMusicAnimationEvent()
    {
        MasterAudio.ChangePlaylistByName(Constants.Audio.CARDS_OF_FATE_MUSIC, true);
    }

    private void Button1Click()
    {
        ButtonClick(0);
    }

    private void Button2Click()
    {
        ButtonClick(1);
    }

    private void Button3Click()
    {
        ButtonClick(2);
    }

    private void Button4Click()
    {
        ButtonClick(3);
    }

    private void Button5Click()
    {
        ButtonClick(4);
    }

    /// <summary>
    /// Accepted during intro or selection, so an early pick skips the pause. All panels are made
    /// transparent, only the chosen one is shown, and the clip resumes; later clicks are ignored.
    /// </summary>
    private void ButtonClick(int index)
    {
        if (currentState == State.IntroAnimation || currentState == State.Selection) {
            MasterAudio.PlaySound(Constants.Audio.CRYSTAL_MAGIC_04);

            foreach (var panel in cardsPanels) {
                panel.alpha = 0f;
            }
            cardsPanels[index].alpha = 1f;

            currentState = State.OutroAnimation;
            PlayOutroAnimation();
        }
    }

    /// <summary>
    /// Resets the clip's state to normal speed, resuming it from the selection pause.
    /// </summary>
    private void PlayOutroAnimation()
    {
        var state = CachedAnimation[CachedAnimation.clip.name];
        state.speed = 1f;
    }

    private void Subscribe(UIButton button, EventDelegate.Callback callback)
    {
        button.onClick.Add(new EventDelegate(callback));
    }

    private enum State
    {
        IntroAnimation,
        Selection,
        OutroAnimation
    }
}
