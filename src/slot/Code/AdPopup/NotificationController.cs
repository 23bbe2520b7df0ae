/*
 * Shows the ad notification popup after a level load and pays coins for its buttons. On
 * LevelLoaded it starts a coroutine that waits until the game logic exists. If the bridge asks for
 * an ad after start, it then subscribes to the popup's buttons and shows the popup with two reward
 * amounts based on the max bet.
 */
using System.Collections;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    protected void Awake()
    {
        SceneLoadingController.Instance.LevelLoaded += SceneLoadingController_LevelLoaded;
    }

    private void NotificationPopup_InstallButtonClick()
    {
        // Install pays four times the max bet, which is the second amount shown. For example, a
        // max bet of 100 shows 200 and 400.
        int coins = GameContext.GameLogic.Bet.MaxBet * 4;
        UIBridge.Instance.coinsController.AddCoins(coins);
    }

    private void NotificationPopup_OkButtonClick()
    {
        int coins = GameContext.GameLogic.Bet.MaxBet * 2;
        UIBridge.Instance.coinsController.AddCoins(coins);
    }

    private void SceneLoadingController_LevelLoaded()
    {
        StartCoroutine(CheckNotification());
    }

    private IEnumerator CheckNotification()
    {
        // Checks once per frame until the Initialize state has set the game logic.
        while (GameContext.GameLogic == null)
        {
            yield return null;
        }

        if (SlibBridge.Instance.IsNeedToShowAdAfterStart)
        {
            int coins = GameContext.GameLogic.Bet.MaxBet * 2;
            var popup = PopupsManager.Instance.notificationPopup;
            popup.OkButtonClick += NotificationPopup_OkButtonClick;
            popup.InstallButtonClick += NotificationPopup_InstallButtonClick;
            popup.Show(coins, coins * 2);
        }
    }
}
