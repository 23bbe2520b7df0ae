using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameLogic;
using MultiSlot.Example;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // The example's scene and player, started as a new player or again on the same data.
    public static class TestScene
    {
        // exp: lines of the exp config that come before the shipped ones (the first of a key wins); by default no
        // bonus symbol falls, so that a spin goes as the test forces it.
        public static Player Start(int game, params string[] exp)
        {
            return Start(game, false, exp);
        }

        public static Player Start(int game, bool cardsOfFate, params string[] exp)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MultiSlotTests", Guid.NewGuid().ToString());
            return Restart(game, cardsOfFate, exp);
        }

        public static Player Restart(int game, bool cardsOfFate = false, params string[] exp)
        {
            Engine.Reset();
            // Clears Initialize's private static flag so that Player.Start initializes the game
            // again.
            typeof(Initialize).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            GameContext.GameLogic = null;
            // Test lines come first, so they win over these two defaults and the shipped lines.
            var lines = string.Join("\n", exp.Concat(new[] { "bonusgame.win=0", "bonusgame.nowin=0" }));
            TestGame.Config("exp", text => lines + "\n" + text);
            return Player.Start(game, cardsOfFate);
        }

        public static GameManager Manager
        {
            // The manager is private in GameLogicWrapper.
            get { return (GameManager)typeof(GameLogicWrapper).GetField("manager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameContext.GameLogic); }
        }

        public static void Force(params int[][] positions)
        {
            TestGame.Force(Manager, positions);
        }

        public static int Coins(Player player)
        {
            return int.Parse(player.Label("CoinsLabel"));
        }

        // Runs frames until the machine is in the state; returns the states and popups seen on the way.
        public static List<string> RunTo(Player player, string state, float maxSeconds = 60f)
        {
            var seen = new List<string>();
            Assert.True(Engine.RunUntil(() =>
            {
                // Checked every frame; each state or popup is recorded once, in the order first
                // seen.
                var now = new[] { player.Scene.Fsm.ActiveStateName }.Concat(player.Scene.Popups.Keys.Where(player.IsOnScreen));
                seen.AddRange(now.Where(each => !seen.Contains(each)));
                return player.Scene.Fsm.ActiveStateName == state;
            }, maxSeconds), "not in " + state + " after " + string.Join(", ", seen));
            return seen;
        }

        public static List<string> Spin(Player player)
        {
            // The press must be answered with an empty reply.
            Assert.Equal("", player.Do("spin"));
            return RunTo(player, "Idle");
        }
    }
}
