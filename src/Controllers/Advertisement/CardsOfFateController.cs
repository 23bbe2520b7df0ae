/*
 * Presents a card of fate either for a coin reward or for a mini-game, drawing on an in-code
 * config of ten coin cards and two bonus-game cards. Each show call picks a card with
 * SelectRandomValue, hands it to the view, records the coin amount in lastCoins and sends an event
 * named after the current turn. When the view raises Hided, the stored amount goes out through the
 * base Hided event. A show call must therefore come before the view's Hided for the right amount
 * to be reported.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CardsOfFateController : AdvertisementController
{
    /// <summary>
    /// Readonly and built inline, so each controller gets its own copy of the card tables; nameKey
    /// and descriptionKey hold the display text itself.
    /// </summary>
    private readonly CardsConfig config = new CardsConfig
    {
        coinsCards = new CoinsCardOfFate[]
        {
            new CoinsCardOfFate
            {
                // Each coin card pairs a card sprite with an artefact item whose coinsBonusKey
                // carries one {0} format placeholder.
                nameKey = "Mystic Gate",
                descriptionKey = "While Passing through the Mystic Gate, you saw lightning strike the holy altar " +
                "which created a large crater. At the bottom of the Crater you found the Ring of light.",
                spriteName = "card-01",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-01",
                    titleKey = "Ring of light"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Crystal Cave",
                descriptionKey = "You fought off the Night Creatures guarding the cave and found the Eternal " +
                "Crystal Wrapped in golden threads.",
                spriteName = "card-02",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-02",
                    titleKey = "Eternal Crystal"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Unicorn's Trail",
                descriptionKey = "You Successfully followed the Unicorn's Trail and caught up. You have received the " +
                                 "Gift of the Ruby Potion.",
                spriteName = "card-03",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-03",
                    titleKey = "Ruby Potion"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Treasures of the Deep",
                descriptionKey = "The deadly monster of the undersea has been captured by you. You are now presented " +
                                 "with the Pearl of Wisdom.",
                spriteName = "card-04",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-04",
                    titleKey = "Pearl of Wisdom"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Phoenix's Wings",
                descriptionKey = "While Traveling through the Deadly Dessert you watched as the phoenix's " +
                                 "Wings went up in Flames. And watched as the Golden Crown slowly descended and fell " +
                                 "at your feet.",
                spriteName = "card-05",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-05",
                    titleKey = "Golden Crown"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Puzzle Box",
                descriptionKey = "The hours you spent deciphering the Puzzle box have paid off. You have discovered " +
                                 "the Enchanted Key. Do you know what it opens?",
                spriteName = "card-06",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-06",
                    titleKey = "Enchanted Key"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Magic Forest",
                descriptionKey = "As the Magic Forest closed in on you, you managed to forge your way through to the " +
                                 "Golden Meadows and there you found the grand surprise! A huge pot of gold!",
                spriteName = "card-07",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-07",
                    titleKey = "Golden Meadows"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Lost Treasures",
                descriptionKey = "Whilst being chased by the Warlocks, the ground opened up beneath you and you fell " +
                                 "into the valley of the lost treasures. You were saved and even uncovered the " +
                                 "Pirate's Doubloon.",
                spriteName = "card-08",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-08",
                    titleKey = "Pirate's Doubloon"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Waterfall Valley",
                descriptionKey = "After a battle well fought you deserve a good shower in the waterfall valley! " +
                                 "But wait! What's this you found in the crevice of the mountain? You have found " +
                                 "the Emperor's Missing Heart Diamond.",
                spriteName = "card-09",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-09",
                    titleKey = "Heart Diamond"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Book Of Silence",
                descriptionKey = "You were given the Book of Silence by one of the Fairies and opened it on " +
                                 "the exact page of the Hidden Treasure Map. Go find the treasure and make " +
                                 "yourself rich.",
                spriteName = "card-10",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-10",
                    titleKey = "Treasure Map"
                }
            }
        },

        bonusGameCards = new CardOfFate[]
        {
            new CardOfFate
            {
                // Bonus-game cards carry no fateItem; only ShowMiniGameAnimations uses them, and
                // it adds the synced game info.
                nameKey = "Total Eclipse",
                descriptionKey = "Oh No! The Moon has covered the sun and all is Dark….You will have " +
                                 "to wait till it is over to continue.",
                spriteName = "card-negative-1"
            },
            new CardOfFate
            {
                nameKey = "Cursed Labyrinth",
                descriptionKey = "Oh No! You have gotten extremely lost in the Cursed Labyrinth…. You will have " +
                                 "to take the time to find your way out.",
                spriteName = "card-negative-2"
            }
        }
    };

    /// <summary>
    /// Set in the Inspector; both show calls render through it, and Start subscribes to its Hided
    /// event.
    /// </summary>
    [SerializeField]
    protected CardsOfFateView cardsOfFateView;

    /// <summary>
    /// Coin amount from the latest show call, handed to Hided subscribers when the view closes; it
    /// is 0 after a mini-game card.
    /// </summary>
    private int lastCoins;

    /// <summary>
    /// The view's Hided is relayed only after this subscription, so a view hidden before Start
    /// sends nothing to the base event.
    /// </summary>
    protected void Start()
    {
        cardsOfFateView.Hided += CardsOfFateView_Hided;
    }

    /// <summary>
    /// Example: ShowCoinsAnimations(500) on turn 3 displays a coin card with 500, stores 500 and
    /// sends CardsBonus_3 with value 1; when the view hides, Hided subscribers receive 500.
    /// </summary>
    public override void ShowCoinsAnimations(int coins)
    {
        // SelectRandomValue picks one of the ten coin cards; the picked card is not kept here.
        var card = config.coinsCards.SelectRandomValue();
        cardsOfFateView.ShowCoinsCard(card, coins);

        // If the view raised Hided during ShowCoinsCard, the previous amount would be sent,
        // because this assignment comes after that call.
        lastCoins = coins;

        // The event name embeds GameLogic.Turn, so turn 7 gives CardsBonus_7; the second argument
        // is 1 here and 2 for the mini-game event.
        SlibBridge.SendEvent(string.Format("CardsBonus_{0}", GameContext.GameLogic.Turn), 1L);
    }

    /// <summary>
    /// Shows a bonus-game card; no coins are owed, so Hided later reports 0.
    /// </summary>
    public override void ShowMiniGameAnimations()
    {
        var card = config.bonusGameCards.SelectRandomValue();
        // Game info is read from the SlibBridge singleton at call time, so it reflects the last
        // sync before this card.
        var info = BaseGenericSingleton<SlibBridge>.Instance.LastSyncInfo;
        cardsOfFateView.ShowGameCard(card, info);

        // Resets the amount so an earlier coin reward is not reported again when this card closes.
        lastCoins = 0;

        // Named like the coin event, so turn 7 gives CardsAd_7, sent with value 2.
        SlibBridge.SendEvent(string.Format("CardsAd_{0}", GameContext.GameLogic.Turn), 2L);
    }

    /// <summary>
    /// Bridges the view's parameterless Hided to the base class's Hided(int) by supplying the
    /// stored amount.
    /// </summary>
    private void CardsOfFateView_Hided()
    {
        OnHided(lastCoins);
    }
}
