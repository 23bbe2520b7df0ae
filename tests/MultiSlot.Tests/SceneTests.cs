/*
 * Plays the example scene's slot machine as a player: starting and restoring a game, paying a
 * forced line, quick stops, bet changes, five-of-a-kind splashes, free spins and the Starburst
 * respin. Most tests force reel positions through TestGame.At and TestScene.Force. They read
 * results from labels, the board text, the states and popups a spin passes through, and the
 * GameManager.
 */
using System.Linq;
using GameLogic;
using MultiSlot.Example;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // The jobs as a player runs them in the example's scene.
    public class SceneTests
    {
        private const int Maiden = 0, Starburst = 2, W = 1;

        [Fact]
        public void A_new_game_starts_with_the_start_coins_and_the_next_start_restores_it()
        {
            var player = TestScene.Start(Maiden);
            // A new player starts with 1000 coins in the Idle state.
            Assert.Equal("1000", player.Label("CoinsLabel"));
            Assert.Equal("Idle", player.Scene.Fsm.ActiveStateName);
            player.Do("bet up");
            TestScene.Spin(player);
            Engine.Run(3f);
            var coins = TestScene.Coins(player);
            var bet = player.Label("BetLabel");
            // Quitting saves the game, so Restart on the same data must show the same coins and
            // bet.
            player.Do("quit");

            player = TestScene.Restart(Maiden);
            Assert.Equal(coins, TestScene.Coins(player));
            Assert.Equal(bet, player.Label("BetLabel"));
        }

        [Fact]
        public void A_spin_pays_its_line_shows_it_and_counts_the_coins_up()
        {
            var player = TestScene.Start(Maiden);
            TestScene.Force(TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3, 7, 7, 7));
            var manager = TestScene.Manager;
            // The bet is read before the spin, so the expected coins come to 1000 minus the bet
            // plus the win.
            var bet = manager.getBetValue();

            var seen = TestScene.Spin(player);
            Engine.Run(3f);

            var win = manager.getCurrentWin();
            Assert.True(win > 0);
            Assert.Contains("ShowSinglePayLine", seen);
            Assert.Equal(win.ToString(), player.Label("Win"));
            Assert.Equal(1000 - bet + win, TestScene.Coins(player));
            Assert.Contains(" 7  7  7", player.Show());
        }

        [Fact]
        public void Spin_pressed_while_the_reels_turn_stops_them_quickly()
        {
            var player = TestScene.Start(Maiden);
            // Times one press against two presses in a row; the second press must cut the turning
            // time to under half.
            var full = Turning(player, "spin");
            TestScene.RunTo(player, "Idle");
            var stopped = Turning(player, "spin", "spin");
            Assert.True(stopped < full / 2, stopped + " of " + full);
        }

        /// <summary>
        /// Returns the game time from issuing the commands until the machine leaves Spin, failing
        /// after 30 seconds.
        /// </summary>
        private static float Turning(Player player, params string[] commands)
        {
            var start = Time.time;
            foreach (var command in commands) player.Do(command);
            Assert.True(Engine.RunUntil(() => player.Scene.Fsm.ActiveStateName != "Spin", 30f));
            return Time.time - start;
        }

        private static bool FreeSpinBackground(Player player)
        {
            // Finds the FreeSpinBackground sprite, inactive ones included, and reports whether it
            // is enabled.
            return player.Scene.Root.GetComponentsInChildren<UISprite>(true).First(sprite => sprite.name == "FreeSpinBackground").enabled;
        }

        [Fact]
        public void Bet_up_and_down_show_the_bet_popup_with_the_diamond_price()
        {
            var player = TestScene.Start(Maiden);
            var manager = TestScene.Manager;
            var bet = manager.getBetValue();

            player.Do("bet down");
            // Each bet press changes the bet label by one and shows the bet popup with the new bet
            // and the diamond price; the popup is gone after two seconds.
            Assert.Equal((bet - 1).ToString(), player.Label("BetLabel"));
            Assert.True(player.IsOnScreen("BetPopup"));
            Assert.Equal((bet - 1).ToString(), player.Label("PopupBet"));
            Assert.Equal(manager.getCurrentCrystalPriceExp().ToString(), player.Label("DiamondPrice"));
            Engine.Run(2f);
            Assert.False(player.IsOnScreen("BetPopup"));

            player.Do("bet down");
            player.Do("bet up");
            player.Do("bet up");
            Assert.Equal(bet.ToString(), player.Label("BetLabel"));
            // Back at the starting bet, the bet level equals the maximum allowed at the player's
            // level.
            Assert.Equal(manager.get_MaxBetlevelOfLevel(), manager.getBetLevel());
        }

        [Fact]
        public void Five_of_a_kind_shows_its_splash_and_the_win_size_splash()
        {
            var player = TestScene.Start(Maiden);
            // Symbol W in row 1 of all five columns.
            TestScene.Force(TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3, W, W, W, W, W));

            var seen = TestScene.Spin(player);

            Assert.Contains("FiveOfAKind", seen);
            Assert.True(seen.Intersect(new[] { "BigWin", "MegaWin", "UltraWin" }).Any(), string.Join(", ", seen));
            Assert.False(player.IsOnScreen("FiveOfAKind"));
        }

        [Fact]
        public void Scatters_run_free_spins_from_the_intro_to_the_outro()
        {
            var player = TestScene.Start(Maiden);
            TestScene.Force(TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 0, 3, 0, 0, 0));

            var seen = TestScene.Spin(player);
            Assert.Contains("FreeSpinsIntro", seen);
            // The intro's child named 10 is active, the first column turns backward while the
            // second turns forward, and the free spin background is on.
            Assert.True(player.Scene.Root.transform.Find("Popups").Find("WinPopup").Find("FreeSpinsIntro").Find("10").gameObject.activeSelf);
            Assert.Equal(SlotColumnView.Direction.Backward, player.Scene.Columns[0].direction);
            Assert.Equal(SlotColumnView.Direction.Forward, player.Scene.Columns[1].direction);
            Assert.True(FreeSpinBackground(player));

            // Spins until the outro appears, failing after 40 spins; each spin before it must show
            // the spins-left popup.
            for (var spin = 0; !seen.Contains("FreeSpinsOutro"); spin++)
            {
                Assert.True(spin < 40);
                seen = TestScene.Spin(player);
                Assert.Contains("SpinLeftPopup", seen.Concat(new[] { "FreeSpinsOutro" }));
            }
            // After the outro the next state is the basic game, the first column turns forward
            // again and the free spin background is off.
            Assert.Equal(GameState.gsBasic, TestScene.Manager.getNextState());
            Assert.Equal(SlotColumnView.Direction.Forward, player.Scene.Columns[0].direction);
            Assert.False(FreeSpinBackground(player));
        }

        [Fact]
        public void Starburst_respins_its_expanded_wild_without_a_press()
        {
            var player = TestScene.Start(Starburst);
            var strips = TestGame.Strips("starburst", "roller");
            // Two forced spins: the first puts W in the middle column of row 1, the second fills
            // row 1 with symbol 5.
            TestScene.Force(TestGame.At(strips, 1, 3, 5, 6, W, 7, 8), TestGame.At(strips, 1, 3, 5, 5, 5, 5, 5));

            TestScene.Spin(player);
            // One press gives two turns, and the board then shows W kept in the middle column
            // among the 5s.
            Assert.Equal(2, GameContext.GameLogic.Turn);
            Assert.Contains(" 5  5  1  5  5", player.Show());
        }
    }
}
