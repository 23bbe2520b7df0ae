using System;
using System.Collections.Generic;
using System.IO;
using GameLogic;

namespace MultiSlot.Tests
{
    public class TestIO : IIOService
    {
        private const int W = 1;

        public readonly Dictionary<string, byte[]> Profiles = new Dictionary<string, byte[]>();

        private static string ConfigFolder()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Assets", "Resources")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", "Assets", "Resources", "config");
        }

        public Stream GetConfigByName(string name)
        {
            return File.OpenRead(Path.Combine(ConfigFolder(), name + ".txt"));
        }

        public Stream GetConfigByName(string path, string name)
        {
            return GetConfigByName(Path.Combine(path, name));
        }

        public void SaveProfile(MemoryStream fs, string sessionName)
        {
            Profiles[sessionName] = fs.ToArray();
        }

        public MemoryStream GetProfile(string sessionName)
        {
            byte[] bytes;
            return Profiles.TryGetValue(sessionName, out bytes) ? new MemoryStream(bytes) : null;
        }

        public static GameManager Start(GameLogicList game, TestIO io)
        {
            var manager = new GameManager(io);
            manager.setGameLogic(game);
            return manager;
        }

        public static int[][] Strips(string config, string section)
        {
            return Util.a_intval(new Configmanager(new TestIO(), config).getValues(section));
        }

        // Reel positions that show syms[c] in the given row of column c (a negative value or a missing
        // column: a plain symbol that continues no line of the others), with no other scatter, wild or advertiser
        // in sight; rows: how many cells a reel shows.
        public static int[] At(int[][] strips, int row, int rows, params int[] syms)
        {
            var pos = new int[strips.Length];
            for (int c = 0; c < strips.Length; c++)
            {
                int want = c < syms.Length ? syms[c] : -1;
                int len = strips[c].Length;
                for (int p = 0; p < len; p++)
                {
                    int sym = strips[c][(p + row) % len];
                    bool match = want < 0 ? sym > 1 && sym < 20 && Array.IndexOf(syms, sym) < 0 : sym == want;
                    bool quiet = true;
                    for (int r = 0; r < rows; r++)
                    {
                        int other = strips[c][(p + r) % len];
                        if (r != row && (other == 0 || other == W || other == 21)) quiet = false;
                    }
                    if (match && quiet)
                    {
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
            foreach (var each in positions) debug.a_store("roller", each);
            manager.setActiveScen(false);
            manager.setDistributeOnlyOneClass(GameClassWin.cwNone);
            manager.SetDebug(debug);
            return debug;
        }
    }
}
