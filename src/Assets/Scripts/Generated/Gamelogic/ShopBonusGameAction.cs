/*
 * Executing action that hides the game UI and plays either a coins animation or a mini-game
 * animation on the advertisement controller. It then waits for Hided. When Hided fires, it
 * unsubscribes, shows the UI again, credits coins in Coins mode and runs the chained next actions.
 */
using System;
using Dranera.Unity.Actions;

public class ShopBonusGameAction : ExecutingAction
{
    private readonly AdvertisementController advertisement;
    private readonly UIBridge game;
    private readonly int coins;
    private enum Mode { Coins, Game}
    private readonly Mode currentMode;
    private readonly CoinsController coinsController;

    public ShopBonusGameAction(AdvertisementController advertisement, int coins, CoinsController coinsController,  UIBridge game)
    {
        this.advertisement = advertisement;
        this.coins = coins;
        this.coinsController = coinsController;
        this.game = game;
        currentMode = Mode.Coins;
    }
    /// <summary>
    /// This constructor leaves coins and coinsController unset. Only Coins mode reads them.
    /// </summary>
    public ShopBonusGameAction(AdvertisementController advertisement, UIBridge game)
    {
        this.advertisement = advertisement;
        this.game = game;
        currentMode = Mode.Game;
    }

    public override void Execute()
    {
        advertisement.Hided += WinPopup_Hided;
        game.Hide();
        switch (currentMode)
        {
            case Mode.Coins:
                advertisement.ShowCoinsAnimations(coins);
                break;
            case Mode.Game:
                advertisement.ShowMiniGameAnimations();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void WinPopup_Hided(int coinsPrize)
    {
        // Unsubscribing first stops later Hided events from running this continuation again.
        advertisement.Hided -= WinPopup_Hided;
        game.Show();
        if (currentMode == Mode.Coins)
        {
            // The credited amount comes from the event argument, not from the coins value given to
            // the constructor.
            coinsController.AddCoins(coinsPrize);
        }
        InvokeNextActions();
    }
}
