/*
 * Holds inspector-assigned references to the game's popup components. The most recently awakened
 * manager is exposed through the static Instance, so other code can reach popups without searching
 * the scene.
 */
using UnityEngine;

/// <summary>
/// Manager for popups
/// </summary>
public class PopupsManager : MonoBehaviour
{
    // Here we need to "drag and drop" all popup components
    public NotificationPopup notificationPopup;
    public BetPopup betPopup;
    public BuyCoinsPopup buyCoinsPopup;
    public LevelPopup levelPopup;
    public MenuPopup menuPopup;
    public OutOfCoinsPopup outOfCoinsPopup;
    public RatePopup ratePopup;
    public SpinLeftPopup spinLeftPopup;
    public WinPopup winPopup;

	public AnimatedWinPopup minigameWinPopup;
    public AnimatedWinPopup minigameLossPopup;

	public PopupWithButton minigameFinish;

	public BonusGamePopup bonusGamePopup;

    public static PopupsManager Instance { get; set; }

    /// <summary>
    /// Not serialized: on each read it forwards to AdvertisementController's own static Instance.
    /// </summary>
    public AdvertisementController AdvertisementController
    {
        get { return global::AdvertisementController.Instance; }
    }


    protected void Awake()
    {
        // Instance is null until Awake runs, and a later manager overwrites it.
        Instance = this;
    }
}
