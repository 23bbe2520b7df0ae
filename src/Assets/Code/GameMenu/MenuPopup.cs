/*
 * Runs the pause menu. Show stops game time, resets the flip pivot to its front side and syncs the
 * music and sound toggles with the AudioManager. The About, Game Rules and Pay Table buttons call
 * Rotate with a back panel. Rotate turns the pivot a quarter turn, and TweenEnd then swaps the
 * front for that panel and finishes the half turn. Resume, a click on the popup itself, or the
 * support panel's Hided event all lead to Hide, which hides the view and restores normal time.
 * Button handlers are attached in Start, after Awake has built the tween delegate.
 */
using System;
using UnityEngine;

public class MenuPopup : MonoBehaviour
{
    /// <summary>
    /// Each entry pairs a factory key with a container object that the matching card is placed
    /// under.
    /// </summary>
    [SerializeField]
    protected CardPrefabInformation[] cards;
    [SerializeField]
    protected UIButton aboutButton;
    [SerializeField]
    protected UIButton exitButton;
    [SerializeField]
    protected GameObject front;
    [SerializeField]
    protected GameObject gameRules;
    [SerializeField]
    protected UIButton gameRulesButton;
    [SerializeField]
    protected UIToggle musicToogle;
    [SerializeField]
    protected UIButton payTableButton;
    [SerializeField]
    protected GameObject paytable;
    [SerializeField]
    protected UIButton resumeButton;
    [SerializeField]
    protected GameObject rotationObject;
    [SerializeField]
    protected UIToggle soundToogle;
    [SerializeField]
    protected SupportMenuController support;
    [SerializeField]
    protected GameObject view;

    /// <summary>
    /// The panel currently shown on the back of the flip. Rotate sets it, and the next Show
    /// deactivates it.
    /// </summary>
    private GameObject back;
    private Transform cachedTransform;
    /// <summary>
    /// True until the first half of a flip has finished. TweenEnd uses it so the back panel is
    /// swapped in only once per flip.
    /// </summary>
    private bool isFront;
    /// <summary>
    /// A single delegate instance, so Contains in Rotate can recognise it and keep it from being
    /// added twice.
    /// </summary>
    private EventDelegate tweenEnd; 

    /// <summary>
    /// Lazily caches the rotation pivot's transform, not this component's own transform.
    /// </summary>
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = rotationObject.transform;
            }
            return cachedTransform;
        }
    }

    protected void Awake()
    {
        isFront = true;
        tweenEnd = new EventDelegate(TweenEnd);
    }

    protected void Start()
    {
        InitializeHandlers();
        CreateCards();
    }

    /// <summary>
    /// If CardsFactory.Instance is null, no cards are placed.
    /// </summary>
    protected void CreateCards()
    {
        var factory = CardsFactory.Instance;
        if (factory != null)
        {
            foreach (var cardInformation in cards)
            {
                var card = factory.GetCardByKey(cardInformation.key);
                var cardGameObject = card.gameObject;
                var container = cardInformation.card;
                if (cardGameObject != null && container != null)
                {
                    var cardTransform = cardGameObject.transform;
                    // Each card is reparented and its local transform reset, so it sits exactly at
                    // the container's origin at unit scale.
                    cardTransform.parent = container.transform;
                    cardTransform.localPosition = Vector3.zero;
                    cardTransform.localRotation = Quaternion.identity;
                    cardTransform.localScale = Vector3.one;
                    // The container's layer is copied to the card and all its children, so the
                    // card is drawn by the same camera as the menu.
                    cardGameObject.layer = container.layer;
                    NGUITools.SetChildLayer(cardTransform, container.layer);
                }
            }
        }
    }

    public void MusicToogleActive()
    {
        AudioManager.Instance.Music = musicToogle.value;
    }

    public void ResumeButtonClick()
    {
        Hide();
    }

    public void Show()
    {
        // A time scale of zero pauses the game while the menu is open, which is why both flip
        // tweens set ignoreTimeScale.
        Time.timeScale = 0.0f;
        isFront = true;
        // Resets any earlier flip, so the menu always reopens on its front side.
        CachedTransform.localRotation = Quaternion.identity;
        InitializeSoundToogles();
        front.SetActive(true);
        if (back != null)
        {
            back.SetActive(false);
        }
        view.SetActive(true);
    }

    public void SoundToogleActive()
    {
        AudioManager.Instance.Sound = soundToogle.value;
    }

    private void Support_Hided()
    {
        Hide();
    }

    /// <summary>
    /// Presumably NGUI's OnClick message for this object's own collider, so clicking the popup
    /// background closes the menu.
    /// </summary>
    protected void OnClick()
    {
        Hide();
    }

    protected void Rotate(GameObject backObject)
    {
        back = backObject;
        // Only the first quarter turn happens here. At -90 degrees the panel is edge-on, so
        // TweenEnd can swap front and back without the change being seen.
        var action = TweenRotation.Begin(rotationObject, 0.5f, Quaternion.Euler(0.0f, -90.0f, 0.0f));
        action.ignoreTimeScale = true;
        if (!action.onFinished.Contains(tweenEnd))
        {
            action.onFinished.Add(tweenEnd);
        }
    }

    private void AboutButtonClick()
    {
        // Show resets the comment field to its default text before the support panel becomes
        // visible.
        support.Show();
        Rotate(support.gameObject);
    }

    private void ExitButtonClick()
    {
        Application.Quit();
    }

    private void GameRulesButtonClick()
    {
        Rotate(gameRules);
    }

    private void Hide()
    {
        // Restores the time scale that Show set to zero.
        Time.timeScale = 1.0f;
        view.SetActive(false);
    }

    private void InitializeHandlers()
    {
        support.Hided += Support_Hided;
        GameObjectUtility.SetEventDelegate(aboutButton, AboutButtonClick);
        GameObjectUtility.SetEventDelegate(exitButton, ExitButtonClick);
        GameObjectUtility.SetEventDelegate(gameRulesButton, GameRulesButtonClick);
        GameObjectUtility.SetEventDelegate(payTableButton, PayTableButtonClick);
        GameObjectUtility.SetEventDelegate(resumeButton, ResumeButtonClick);
        GameObjectUtility.SetEventDelegate(musicToogle, MusicToogleActive);
        GameObjectUtility.SetEventDelegate(soundToogle, SoundToogleActive);
    }

    private void InitializeSoundToogles()
    {
        var music = AudioManager.Instance.Music;
        musicToogle.startsActive = music;
        musicToogle.value = music;

        var sound = AudioManager.Instance.Sound;
        soundToogle.startsActive = sound;
        soundToogle.value = sound;
    }

    private void PayTableButtonClick()
    {
        Rotate(paytable);
    }

    private void TweenEnd()
    {
        // When this runs again after the flip, isFront is already false, so it does nothing.
        if (isFront)
        {
            isFront = false;
            front.SetActive(false);
            back.SetActive(true);
            // Finishes the turn from -90 to -180 degrees with the back panel now facing the
            // camera.
            var action = TweenRotation.Begin(rotationObject, 0.5f, Quaternion.Euler(0.0f, -180.0f, 0.0f));
            action.ignoreTimeScale = true;
        }
    }
}
