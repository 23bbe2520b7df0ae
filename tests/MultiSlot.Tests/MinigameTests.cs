/*
 * Plays the double-up game and the bonus box game through the example scene, forcing reel
 * positions so that each spin wins as the test needs. It also tests a finish popup built alone in
 * an otherwise empty engine. Coin changes are read from the coins label and compared with the win
 * the GameManager reports.
 */
using System.Collections.Generic;
using System.Reflection;
using GameLogic;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // The double-up game after a win and the bonus box game after a bonus symbol, as a player plays them.
    public class MinigameTests
    {
        private const int Maiden = 0;

        [Fact]
        public void The_double_game_doubles_the_win_or_loses_it_and_turns_the_button_off()
        {
            var player = TestScene.Start(Maiden);
            // Positions that show symbol 7 in row 1 of a three-row view on the first three
            // columns; the same line is stored twice in the debug manager.
            var line = TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3, 7, 7, 7);
            TestScene.Force(line, line);
            var doubler = player.Scene.Buttons["double"].GetComponent<DoublerButtonController>();
            var results = new List<int>();
            // One round per color, with the seed fixed to 7 before each guess; across both rounds
            // one result must be a loss and one a gain.
            foreach (var color in new[] { "red", "black" })
            {
                player.Do("spin");
                player.Do("spin");
                TestScene.RunTo(player, "Idle");
                Engine.Run(3f);
                var win = TestScene.Manager.getCurrentWin();
                var coins = TestScene.Coins(player);
                Assert.True(doubler.IsEnabled);

                Assert.Equal("", player.Do("double"));
                Assert.Equal(win.ToString(), player.Label("DoubleCoins"));
                UnityEngine.Random.seed = 7;
                Assert.Equal("", player.Do(color));
                Engine.Run(4f);
                Assert.Equal("", player.Do("finish ok"));
                Engine.Run(2f);

                var result = int.Parse(player.Label("Win"));
                // The result is 0 or twice the win. The coins change by that result minus the win
                // they already held, for example 1000 coins with a win of 20 that is doubled end
                // at 1020.
                Assert.Contains(result, new[] { 0, 2 * win });
                Assert.Equal(coins - win + result, TestScene.Coins(player));
                // After one double round the double button is off.
                Assert.False(doubler.IsEnabled);
                results.Add(result);
            }
            Assert.True(results.Contains(0) && results.Exists(result => result > 0), string.Join(", ", results));
        }

        [Fact]
        public void A_bonus_symbol_starts_the_box_game_of_the_minigames_bundle_which_pays_its_box_into_the_coins()
        {
            // bonusgame.win=1000 goes before the shipped exp lines and before the default
            // bonusgame.win=0, so it is the one that counts.
            var player = TestScene.Start(Maiden, "bonusgame.win=1000");
            TestScene.Force(TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3, 7, 7, 7));

            player.Do("spin");
            TestScene.RunTo(player, "CheckMiniGame");
            Engine.Run(1f);
            // The shown board contains 22, and the minigames asset bundle has been loaded for the
            // box game.
            Assert.Contains(" 22", player.Show());
            Assert.True(ResourcesManager.Instance.IsAssetBundleLoaded("minigames"));
            var coins = TestScene.Manager.getCoins();
            Assert.Equal("", player.Do("box 2"));
            // Once one box is picked, the others are no longer on screen.
            Assert.Equal("not on screen: box 1", player.Do("box 1"));
            Engine.Run(4f);
            // The machine stays in CheckMiniGame until the finish popup is confirmed.
            Assert.Equal("CheckMiniGame", player.Scene.Fsm.ActiveStateName);
            player.Do("finish ok");
            TestScene.RunTo(player, "Idle");
            Engine.Run(2f);

            var level = TestScene.Manager.getBetLevel();
            // The box pays 50, 100 or 200 times the bet level.
            Assert.Contains(TestScene.Coins(player) - coins, new[] { 50 * level, 100 * level, 200 * level });
        }

        [Fact]
        public void A_finish_popup_without_an_animation_hides_on_its_button()
        {
            Engine.Reset();
            var popup = new GameObject("MinigameFinish").AddComponent<PopupWithButton>();
            var view = new GameObject("MinigameFinishView");
            // The private view field of AnimatedWinPopup is set by reflection to a bare object
            // with no animation, which is the case under test.
            typeof(AnimatedWinPopup).GetField("view", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(popup, view);
            var hided = false;
            popup.Hided += () => hided = true;

            popup.Show(100);
            popup.ButtonClick();
            Engine.Run(1f);
            // Clicking the button hides the view and raises Hided within one second.
            Assert.False(view.activeSelf);
            Assert.True(hided);
        }
    }
}
