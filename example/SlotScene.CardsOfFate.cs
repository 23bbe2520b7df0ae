/*
 * Builds the cards-of-fate view under a given object. It creates five cards, each with a panel,
 * name label, front sprite and button. It adds two description panels: coins with an OK button,
 * and another game with an icon, a CircleClock and an install button. A 3.5-second animation
 * carries four timed events. The view, its two panels and the cards are registered in Popups under
 * the names `show` prints, and the buttons take the names "card 1" to "card 5", "fate ok" and
 * "fate install". Every widget is handed to its component through the name and value pairs passed
 * to Add, and the controller on go gets the finished CardsOfFateView.
 */
using UnityEngine;

namespace MultiSlot.Example
{
    // The cards of fate: the scene's other AdvertisementController (start option "fate"), five cards to pick and the
    // description of the card picked, coins (OK) or another game (install) with its clock.
    public partial class SlotScene
    {
        private const int FateCards = 5;

        private CardsOfFateController BuildCardsOfFate(GameObject go)
        {
            var view = Child(go, "CardsOfFateView", false);
            Popups["CardsOfFate"] = view;
            var names = new UILabel[FateCards];
            var fronts = new UISprite[FateCards];
            var buttons = new UIButton[FateCards];
            var panels = new UIPanel[FateCards];
            // Arrays are indexed from 0 while object and button names count from 1: index 0 is
            // "Card1" and the button "card 1".
            for (var i = 0; i < FateCards; i++)
            {
                var card = Child(view, "Card" + (i + 1));
                panels[i] = Add<UIPanel>(card);
                names[i] = Widget<UILabel>(card, "CardName" + (i + 1));
                fronts[i] = Widget<UISprite>(card, "CardFront" + (i + 1));
                // The button is built with a null callback here.
                buttons[i] = Button(card, "card " + (i + 1), null);
            }

            var coinsGo = Child(view, "CoinsCard", false);
            Popups["CoinsCard"] = coinsGo;
            var coins = Add<CoinsCardDescriptionView>(coinsGo, "coinsBonusLabel", Widget<UILabel>(coinsGo, "CoinsBonus"),
                "descriptionLabel", Widget<UILabel>(coinsGo, "CoinsDescription"), "itemTitleLabel", Widget<UILabel>(coinsGo, "ItemTitle"),
                "okButton", Button(coinsGo, "fate ok", null), "itemSprite", Widget<UISprite>(coinsGo, "Item"));

            var gameGo = Child(view, "GameCard", false);
            Popups["GameCard"] = gameGo;
            var clockGo = Child(gameGo, "Clock");
            var game = Add<BonusGameCardDescriptionView>(gameGo, "gameIcon", Widget<UITexture>(gameGo, "GameIcon"),
                "gameName", Widget<UILabel>(gameGo, "GameName"), "descriptionLabel", Widget<UILabel>(gameGo, "GameDescription"),
                "clock", Add<CircleClock>(clockGo, "label", Widget<UILabel>(clockGo, "ClockTime"), "sprite", Widget<UISprite>(clockGo, "ClockFill")),
                "installButton", Button(gameGo, "fate install", null));

            // The clip is 3.5 seconds long and starts on its own; all four event times below fall
            // inside it.
            var animation = Animation(view, "CardsOfFate", 3.5f);
            animation.playAutomatically = true;
            // Pairs of time and function name. The times are float literals because the unboxing
            // cast (float) below throws InvalidCastException on a boxed int such as 1.
            var events = new object[] { 0.1f, "OnChangeMusicAnimationEvent", 1f, "OnPlayFrameSoundAnimationEvent", 2f, "OnChooseCardAnimationEvent", 3f, "OnCardShownAnimationEvent" };
            // Steps by two so each pass reads one time and the function name after it.
            for (var i = 0; i < events.Length; i += 2)
            {
                animation.clip.AddEvent(new AnimationEvent { time = (float)events[i], functionName = (string)events[i + 1] });
            }
            var cards = Add<CardsOfFateView>(view, "cardsNames", names, "cardsFronts", fronts, "cardsButtons", buttons, "cardsPanels", panels,
                "coinsCardDescription", coins, "bonusGameCardDescription", game);
            return Add<CardsOfFateController>(go, "cardsOfFateView", cards);
        }
    }
}
