/*
 * Drives the menu and the rating popups of the example scene through a Player that clicks named
 * buttons, and checks audio volumes, time scale, which pages are on screen and the state machine.
 * Each test starts a new player on game 0, and the audio test restarts on the same data to see the
 * saved settings. LevelUp spins until CheckNextLevel and clicks through up to four level popups,
 * so the rating tests begin right after a level-up.
 */
using MultiSlot.Example;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // The menu and the rate popup as a player runs them in the example's scene.
    public class MenuTests
    {
        /// <summary>
        /// Reads the checked state of the UIToggle on the named button.
        /// </summary>
        private static bool Toggle(Player player, string name)
        {
            return player.Scene.Buttons[name].GetComponent<UIToggle>().value;
        }

        private const int Maiden = 0;

        [Fact]
        public void Music_and_sound_switched_off_in_the_menu_stay_off_at_the_next_start()
        {
            var player = TestScene.Start(Maiden);
            player.Do("menu");
            // For a new player, both toggles start checked.
            Assert.True(Toggle(player, "music") && Toggle(player, "sound"));
            player.Do("music");
            player.Do("sound");
            // Switching music off drops the playlist volume to zero at once.
            Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
            player.Do("resume");
            player.Do("quit");

            // Restart keeps the data folder, so the volumes come back muted and the toggles
            // unchecked, and turning music on again restores volume 1.
            player = TestScene.Restart(Maiden);
            Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
            Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
            player.Do("menu");
            Assert.False(Toggle(player, "music") || Toggle(player, "sound"));
            player.Do("music");
            Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
        }

        [Fact]
        public void The_menu_stops_time_turns_to_its_pages_and_resume_or_a_click_beside_them_starts_it_again()
        {
            var player = TestScene.Start(Maiden);
            player.Do("menu");
            // Opening the menu pauses the game by setting the time scale to 0.
            Assert.Equal(0f, Time.timeScale);
            player.Do("rules");
            Engine.Run(1f);
            Assert.True(player.IsOnScreen("GameRules"));
            // An empty result from Do means the click went through; closing the menu also brings
            // the time scale back to 1.
            Assert.Equal("", player.Do("close menu"));
            Assert.False(player.IsOnScreen("Menu"));
            Assert.Equal(1f, Time.timeScale);

            player.Do("menu");
            Assert.Equal("", player.Do("pay table"));
            Engine.Run(1f);
            Assert.True(player.IsOnScreen("PayTable"));
            player.Do("menu");
            Assert.Equal("", player.Do("about"));
            Engine.Run(1f);
            Assert.True(player.IsOnScreen("Support"));
            // The comment field of the Support page starts with its placeholder text.
            Assert.Equal("What should we improve?", player.Scene.Inputs["comments"].value);
            player.Do("close menu");
            player.Do("menu");
            player.Do("resume");
            Assert.Equal(1f, Time.timeScale);
            player.Do("menu");
            player.Do("exit");
            Assert.True(Application.QuitRequested);
        }

        private static Player LevelUp(Player player, int exp)
        {
            // Sets the experience so that the next spin leads to a level-up; with 599 the tests
            // below expect level 3.
            TestScene.Manager.setExp(exp);
            TestScene.RunTo(player, "Idle");
            player.Do("spin");
            TestScene.RunTo(player, "CheckNextLevel");
            Engine.Run(2f);
            // Clicks the level popup's OK at most four times, running two seconds after each, and
            // stops as soon as no level popup is on screen.
            for (var page = 0; page < 4 && player.IsOnScreen("LevelPopup"); page++)
            {
                player.Do("level ok");
                Engine.Run(2f);
            }
            return player;
        }

        [Fact]
        public void A_good_rating_asks_to_rate_us_and_the_next_level_up_still_waits_for_its_popup()
        {
            var player = LevelUp(TestScene.Start(Maiden), 599);
            Assert.Equal("3", player.Label("NewLevel"));
            Assert.Equal("3", player.Label("Level"));
            Assert.False(player.IsOnScreen("LevelPopup"));
            Assert.True(player.IsOnScreen("RatePopup"));
            player.Do("good");
            Engine.Run(1f);
            Assert.True(player.IsOnScreen("RateUsPopup"));
            Assert.False(player.IsOnScreen("RatePopup"));
            // While the rating popups are open, the state machine waits in CheckNextLevel.
            Assert.Equal("CheckNextLevel", player.Scene.Fsm.ActiveStateName);
            player.Do("rate us");
            TestScene.RunTo(player, "Idle");
            Assert.False(player.IsOnScreen("RateUsPopup"));

            // A later level-up must still show its level popup after the rating flow has ended.
            TestScene.Manager.setExp(1399);
            player.Do("spin");
            TestScene.RunTo(player, "CheckNextLevel");
            Engine.Run(2f);
            Assert.True(player.IsOnScreen("LevelPopup"));
            Assert.Equal("CheckNextLevel", player.Scene.Fsm.ActiveStateName);
        }

        [Fact]
        public void A_bad_rating_turns_to_the_feedback_page_and_waits_there()
        {
            var player = LevelUp(TestScene.Start(Maiden), 599);
            player.Do("bad");
            Engine.Run(2f);
            // After a bad rating the good button is gone, so Do reports it as not on screen, while
            // the feedback page's send button can be clicked.
            Assert.Equal("not on screen: good", player.Do("good"));
            Assert.True(player.CanClick("send"));
            Assert.Equal("CheckNextLevel", player.Scene.Fsm.ActiveStateName);
        }
    }
}
