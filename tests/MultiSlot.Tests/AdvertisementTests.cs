/*
 * Tests for advertise spins and the start-up notification. Reels are forced to a quiet stop, so
 * the test controls how many spins pass before the advertise spin. The first test drives the game
 * logic alone. The others start the scene and act through Player commands, advancing simulated
 * time with Engine.Run. ToAdvertise reaches either the coin-paying or the game-offering advertise
 * spin. LongRunTo covers long waits at a coarser step. AssertPaid checks the manager's coins at
 * once and the displayed coins two seconds later.
 */
using System.Collections.Generic;
using System.Linq;
using GameLogic;
using MultiSlot.Example;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // Jobs 14 and 15: the advertise spin every so many spins with the scene's wheel of fortune or cards of fate, and
    // the start-up notification.
    public class AdvertisementTests
    {
        private const int Maiden = 0;

        /// <summary>
        /// Forced before each quiet spin; the tests assert that such a spin never advertises.
        /// </summary>
        private static readonly int[] Quiet = TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3);

        private static bool Advertise(SpinResult result)
        {
            // A spin advertises when any of its total wins has class cwAdvertise.
            return result.TotalWin.Any(win => win.classWin == GameClassWin.cwAdvertise);
        }

        private static void QuietSpins(GameLogicWrapper game, GameManager manager, int spins)
        {
            for (var spin = 0; spin < spins; spin++)
            {
                TestGame.Force(manager, Quiet);
                // Each forced spin must not advertise itself, or the count toward the advertise
                // spin would shift.
                Assert.False(Advertise(game.Spin()));
            }
        }

        [Fact]
        public void Advertise_spins_pay_coins_after_four_spins_then_offer_a_game_once_the_sync_is_loaded_and_the_payout_comes_back()
        {
            var game = TestGame.New(GameLogicList.glMythicMaiden);
            // The SlibBridge and its texture are created before spinning. The second advertise
            // spin is then expected to offer a game (0 coins) instead of paying.
            new GameObject("SlibBridge").AddComponent<SlibBridge>().defaultTexture = new Texture2D();

            QuietSpins(game, game.Manager, 4);
            // Four quiet spins, then the fifth advertises and pays coins.
            Assert.True(Advertise(game.Spin()));
            Assert.True(game.LastAdvertiserCoins > 0);

            QuietSpins(game, game.Manager, 4);
            Assert.True(Advertise(game.Spin()));
            // The tenth spin advertises again, this time with no coins.
            Assert.Equal(0, game.LastAdvertiserCoins);
            // The spin right after is not forced, and it must not advertise.
            Assert.False(Advertise(game.Spin()));
        }

        // Four quiet spins, the advertise spin that pays coins, four more and the one that offers a game (where the sync
        // is loaded by then): the scene in the last advertise spin asked for.
        private static Player ToAdvertise(bool cardsOfFate, bool gameMode)
        {
            var player = TestScene.Start(Maiden, cardsOfFate);
            var game = GameContext.GameLogic;
            QuietSpins(game, TestScene.Manager, 4);
            if (gameMode)
            {
                // In game mode the coin-paying advertise spin is spent in the logic alone. After
                // four more quiet spins, the scene's spin is the one that offers a game.
                Assert.True(Advertise(game.Spin()));
                QuietSpins(game, TestScene.Manager, 4);
            }
            player.Do("spin");
            // The spin goes through the scene. The test waits for the total-win popup state, then
            // checks that the logic's last result advertised.
            TestScene.RunTo(player, "ShowTotalWinPopup");
            Assert.True(Advertise(game.SpinResult));
            return player;
        }

        // The wheel's turns and the clock's three minutes, run at a coarser frame step.
        private static List<string> LongRunTo(Player player, string state, float maxSeconds)
        {
            try
            {
                // A 0.25 s step needs far fewer frames for 90 or 200 simulated seconds. The
                // finally block puts back the 1/30 s default even if RunTo throws, so later tests
                // keep it.
                Engine.StepSeconds = 0.25f;
                return TestScene.RunTo(player, state, maxSeconds);
            }
            finally
            {
                Engine.StepSeconds = 1f / 30f;
            }
        }

        private static void AssertPaid(Player player, int coins, int prize)
        {
            Assert.True(prize > 0);
            // The manager is credited at once, and the displayed coins match only after two more
            // seconds.
            Assert.Equal(coins + prize, TestScene.Manager.getCoins());
            Engine.Run(2f);
            Assert.Equal(coins + prize, TestScene.Coins(player));
        }

        [Fact]
        public void The_wheel_of_fortune_turns_pays_its_prize_and_the_game_goes_back_to_idle()
        {
            var player = ToAdvertise(false, false);
            var coins = TestScene.Manager.getCoins();
            Assert.True(player.IsOnScreen("WheelOfFortune"));
            // The wheel needs time to appear; Do gives an empty string when the command is
            // accepted.
            Engine.Run(2.5f);

            Assert.Equal("", player.Do("turn wheel"));
            var seen = LongRunTo(player, "Idle", 90f);

            Assert.Contains("FreeSpinsOutro", seen);
            Assert.False(player.IsOnScreen("WheelOfFortune"));
            // The prize is read from the outro's value label, and the wheel must have paid exactly
            // that.
            AssertPaid(player, coins, int.Parse(player.Label("FreeSpinsOutroValueLabel")));
        }

        [Fact]
        public void A_card_of_fate_picked_pays_its_coins_on_OK()
        {
            var player = ToAdvertise(true, false);
            var coins = TestScene.Manager.getCoins();
            var prize = GameContext.GameLogic.LastAdvertiserCoins;
            Assert.True(player.IsOnScreen("CoinsCard"));
            // The coins card shows the same prize the logic recorded for this advertise spin.
            Assert.Equal("Bonus " + prize, player.Label("CoinsBonus"));
            Engine.Run(3f);

            player.Do("card 3");
            Engine.Run(2f);
            Assert.Equal("", player.Do("fate ok"));
            TestScene.RunTo(player, "Idle");

            Assert.False(player.IsOnScreen("CardsOfFate"));
            AssertPaid(player, coins, prize);
        }

        [Fact]
        public void The_other_games_card_starts_its_clock_once_shown_and_ends_with_it_without_coins()
        {
            var player = ToAdvertise(true, true);
            var coins = TestScene.Manager.getCoins();
            Assert.True(player.IsOnScreen("GameCard"));
            Assert.Equal("Multi Slot Deluxe", player.Label("GameName"));
            Engine.Run(5f);
            // The clock is blank until a card is picked.
            Assert.True(string.IsNullOrEmpty(player.Label("ClockTime")));

            player.Do("card 1");
            Engine.Run(2f);
            // Two seconds after the pick, the three-minute clock reads 2:59.
            Assert.Equal("2:59", player.Label("ClockTime"));
            player.Do("fate install");
            Assert.True(player.IsOnScreen("GameCard"));
            // Installing keeps the card on screen. The 200 s run lets the clock run out and the
            // game return to idle.
            LongRunTo(player, "Idle", 200f);

            Assert.False(player.IsOnScreen("CardsOfFate"));
            // The game card pays nothing.
            Assert.Equal(coins, TestScene.Manager.getCoins());
        }

        private static string NotificationLabel(Player player, string name)
        {
            return player.Scene.Popups["NotificationPopup"].GetComponentsInChildren<UILabel>(true).First(label => label.name == name).text;
        }

        [Fact]
        public void The_start_up_notification_adds_its_bonus_on_OK_and_twice_as_much_on_install()
        {
            var player = TestScene.Start(Maiden);
            // Worked example: a max bet of 100 gives a bonus of 200.
            var bonus = GameContext.GameLogic.Bet.MaxBet * 2;
            var coins = TestScene.Manager.getCoins();
            Assert.True(player.IsOnScreen("NotificationPopup"));
            // Right after start-up the popup is not yet shown, so OK is refused with a message; it
            // shows after three seconds.
            Assert.StartsWith("not on screen", player.Do("notification ok"));
            Engine.Run(3f);
            Assert.Equal(bonus.ToString(), NotificationLabel(player, "BonusCoinsLabel"));

            player.Do("notification ok");
            // OK credits the bonus at once.
            Assert.Equal(coins + bonus, TestScene.Manager.getCoins());
            Engine.Run(1f);
            Assert.Equal("Multi Slot Deluxe", NotificationLabel(player, "SlotsName"));
            player.Do("notification install");
            Engine.Run(1f);

            Assert.False(player.IsOnScreen("NotificationPopup"));
            // Install adds twice the bonus, for 3 × bonus in all: with the bonus of 200 above,
            // that is 600.
            Assert.Equal(coins + 3 * bonus, TestScene.Coins(player));
        }
    }
}
