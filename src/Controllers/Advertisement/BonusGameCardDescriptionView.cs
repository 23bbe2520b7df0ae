/*
 * Shows a card's translated description with a game's name and icon and starts a countdown clock.
 * It forwards install clicks and the clock's finish as its own events.
 */
using System;
using UnityEngine;

public class BonusGameCardDescriptionView : MonoBehaviour
{
    [SerializeField]
    protected UITexture gameIcon;

    [SerializeField]
    protected UILabel gameName;

    [SerializeField]
    protected CircleClock clock;

    [SerializeField]
    protected UILabel descriptionLabel;

    [SerializeField]
    protected UIButton installButton;

    public bool IsShown { get; private set; }
    public event Action InstallButtonClick;

    /// <summary>
    /// Subscribers attach directly to the clock's TimeFinished, so the clock must be assigned
    /// before anyone subscribes.
    /// </summary>
    public event Action TimeFinished
    {
        add { clock.TimeFinished += value; }
        remove { clock.TimeFinished -= value; }
    }

    protected void Start()
    {
        installButton.onClick.Add(new EventDelegate(OnInstallButtonClick));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        IsShown = false;
    }

    public void Show(CardOfFate card, SyncGameInfo info)
    {
        IsShown = true;

        gameObject.SetActive(true);

        var localizationManager = LocalizationManager.Instance;
        // IsShown is already true here; with no LocalizationManager both labels keep their old
        // text, while a non-null info still sets the icon below.
        if (localizationManager != null) {
            if (card != null) {
                descriptionLabel.text = localizationManager.GetTranslationText(card.descriptionKey);
            }
            if (info != null) {
                gameName.text = localizationManager.GetTranslationText(info.name);
            }
        }
        if (info != null) {
            gameIcon.mainTexture = info.texture;
        }
    }

    public void StartTimer(int seconds)
    {
        clock.StartTime(seconds);
    }

    private void OnInstallButtonClick()
    {
        // Copying the delegate first means a subscriber removed between the check and the call
        // cannot leave it null.
        var handler = InstallButtonClick;
        if (handler != null) {
            handler();
        }
    }
}
