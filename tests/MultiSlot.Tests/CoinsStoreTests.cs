/*
 * Plays the coin store, gift coins and running out of coins through a started scene, tapping named
 * controls and reading labels, sprites, coins and the time scale. Some tests reach into the game's
 * private session to move the gift timestamp, so a gift can be ready or partly waited without real
 * waiting. Engine.Run advances time before coins or popups are checked.
 */
using System;
using System.Linq;
using System.Reflection;
using GameLogic;
using MultiSlot.Example;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // Gift coins, the coin store over the billing stand-in, and running out of coins, as a player meets them.
    public class CoinsStoreTests
    {
        private const int Maiden = 0;

        /// <summary>
        /// Reads the private session field of the scene's GameManager by reflection, so tests can
        /// rewrite stored values such as gift_time; renaming that field breaks every caller.
        /// </summary>
        private static ISessionManager Session
        {
            get { return (ISessionManager)typeof(GameManager).GetField("session", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestScene.Manager); }
        }

        private static bool Sprite(Player player, string name)
        {
            // Includes inactive children (the true argument); First throws if no sprite has the
            // name.
            return player.Scene.Root.GetComponentsInChildren<UISprite>(true).First(sprite => sprite.name == name).enabled;
        }

        private static double Seconds(Player player)
        {
            // Turns the GiftTime label into seconds, e.g. "03:59:58" gives 14398.
            return TimeSpan.Parse(player.Label("GiftTime")).TotalSeconds;
        }

        [Fact]
        public void A_paid_purchase_adds_the_coins_of_the_product_bought_and_time_stops_while_the_store_is_open()
        {
            var player = TestScene.Start(Maiden);
            AndroidInAppPurchaseManager.AnswerPaidForTests = true;

            player.Do("store");
            Assert.True(player.IsOnScreen("Store"));
            Assert.Equal("$0.99", player.Label("Price1"));
            Assert.Equal("$49.99", player.Label("Price6"));
            // With the store open the time scale is 0; after the purchase it is back to 1.
            Assert.Equal(0f, Time.timeScale);
            // Product 1 is only chosen and the store closed, so only product 3 is paid for: 1000
            // starting coins plus 104000.
            player.Do("product 1");
            player.Do("close store");
            player.Do("store");
            player.Do("product 3");
            player.Do("buy");

            Assert.False(player.IsOnScreen("Store"));
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(2f);
            Assert.Equal(1000 + 104000, TestScene.Coins(player));
        }

        [Fact]
        public void An_unpaid_purchase_adds_no_coins()
        {
            var player = TestScene.Start(Maiden);

            player.Do("store");
            player.Do("product 6");
            player.Do("buy");
            Engine.Run(2f);

            Assert.False(player.IsOnScreen("Store"));
            // The manager and the shown count both stay at the starting 1000.
            Assert.Equal(1000, TestScene.Manager.getCoins());
            Assert.Equal(1000, TestScene.Coins(player));
        }

        [Fact]
        public void A_ready_gift_is_taken_and_then_the_gift_shows_its_timer_counting_down()
        {
            var player = TestScene.Start(Maiden);
            Assert.True(Sprite(player, "Clock"));
            // A gift timestamp of 1 lies far in the past, so the gift is ready by the next frame.
            Session.setValue("gift_time", 1);
            Engine.Run(0.1f);
            Assert.True(Sprite(player, "GiftCoins"));
            Assert.False(Sprite(player, "Clock"));

            player.Do("gift");
            // Right after taking, the GiftTime label holds the coins given, not a time.
            var gift = int.Parse(player.Label("GiftTime"));
            Assert.True(gift > 0);
            Engine.Run(4f);
            Assert.Equal(1000 + gift, TestScene.Coins(player));
            Assert.False(player.IsOnScreen("GiftCoinsPopup"));
            Assert.True(Sprite(player, "Clock"));

            player.Do("gift");
            Assert.Equal(1000 + gift, TestScene.Manager.getCoins());
            Assert.True(player.IsOnScreen("GiftCoinsPopup"));
            // The fresh wait is between three hours plus a second and four hours.
            Assert.InRange(Seconds(player), 3 * 3600 + 1, 4 * 3600);
            // Moving the stored time an hour back cuts the remaining wait by an hour.
            Session.setValue("gift_time", Session.getIntValue("gift_time") - 3600);
            Engine.Run(0.1f);
            Assert.InRange(Seconds(player), TestScene.Manager.getGiftTimeSec(), 3 * 3600);
        }

        [Fact]
        public void Too_few_coins_lower_the_bet_and_none_show_the_out_of_coins_popup_that_opens_the_store()
        {
            var player = TestScene.Start(Maiden);
            var manager = TestScene.Manager;
            // The bet starts at 2, so one coin cannot pay it; the spin still runs with the bet
            // lowered to 1.
            Assert.Equal(2, manager.getBetValue());
            manager.setCoins(1);

            var seen = TestScene.Spin(player);
            Assert.Contains("ShowDiamondsLine", seen);
            Assert.Equal(1, manager.getBetValue());
            Assert.Equal("1", player.Label("BetLabel"));

            // With no coins no spin runs, and the out-of-coins popup leads to the store.
            manager.setCoins(0);
            seen = TestScene.Spin(player);
            Assert.DoesNotContain("ShowDiamondsLine", seen);
            Assert.True(player.IsOnScreen("OutOfCoins"));
            player.Do("buy coins");
            Assert.True(player.IsOnScreen("Store"));
        }
    }
}
