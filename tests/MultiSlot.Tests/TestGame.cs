using System;
using System.IO;
using System.Text;
using GameLogic;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MultiSlot.Tests
{
    // The game as Initialize creates it, with a way to the GameManager under it.
    public class TestGame : GameLogicWrapper
    {
        private const int W = 1;

        public TestGame(GameLogicList game) : base(game)
        {
        }

        public GameManager Manager
        {
            get { return manager; }
        }

        // A new player: an empty data folder for PlayerPrefs.
        public static TestGame New(GameLogicList game)
        {
            Engine.Reset();
            // persistentDataPath and Engine are static, which is why the assembly turns off
            // parallel tests.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MultiSlotTests", Guid.NewGuid().ToString());
            return new TestGame(game);
        }

        public static GameManager Start(GameLogicList game)
        {
            return New(game).Manager;
        }

        public static GameManager Restart(GameLogicList game)
        {
            return new TestGame(game).Manager;
        }

        // The shipped config as edit changes it, read by the next game started.
        public static void Config(string name, Func<string, string> edit)
        {
            // Always edits the shipped file, so two calls do not stack; the registered asset
            // replaces it for config/name.
            var text = edit(File.ReadAllText(Path.Combine(Resources.Root, "config", name + ".txt")));
            Resources.Register("config/" + name, new TextAsset(name, Encoding.UTF8.GetBytes(text)));
        }

        public static int[][] Strips(string config, string section)
        {
            // One int array per reel.
            return Util.a_intval(new Configmanager(new UnityConfigProfider(), config).getValues(section));
        }

        // Reel positions that show syms[c] in the given row of column c (a negative value or a missing
        // column: a plain symbol that continues no line of the others), with no other scatter, wild or
        // advertiser in sight; rows: how many cells a reel shows.
        public static int[] At(int[][] strips, int row, int rows, params int[] syms)
        {
            var pos = new int[strips.Length];
            for (int c = 0; c < strips.Length; c++)
            {
                int want = c < syms.Length ? syms[c] : -1;
                int len = strips[c].Length;
                for (int p = 0; p < len; p++)
                {
                    // A reel at position p shows cells p to p + rows - 1, wrapping; row picks one
                    // of them, e.g. p = 4, row 1 shows cell 5.
                    int sym = strips[c][(p + row) % len];
                    // Filler: symbols 2 to 19 that are none of the requested ones, so no line
                    // forms with them.
                    bool match = want < 0 ? sym > 1 && sym < 20 && Array.IndexOf(syms, sym) < 0 : sym == want;
                    bool quiet = true;
                    for (int r = 0; r < rows; r++)
                    {
                        int other = strips[c][(p + r) % len];
                        // The other shown cells must not hold 0, W or 21.
                        if (r != row && (other == 0 || other == W || other == 21)) quiet = false;
                    }
                    if (match && quiet)
                    {
                        // The first matching position wins; if none matches, the column stays at
                        // 0.
                        pos[c] = p;
                        break;
                    }
                }
            }
            return pos;
        }

        public static DebugManager Force(GameManager manager, params int[][] positions)
        {
            var debug = new DebugManager();
            // One array per result, in order; the Starburst test passes a spin and its respin.
            foreach (var each in positions) debug.a_store("roller", each);
            manager.setActiveScen(false);
            manager.setDistributeOnlyOneClass(GameClassWin.cwNone);
            manager.SetDebug(debug);
            return debug;
        }
    }
}
