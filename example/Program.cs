using System;
using UnityEngine;

namespace MultiSlot.Example
{
    public static class Program
    {
        private static readonly string[] Games = { "maiden", "angler", "starburst" };

        public static int Main(string[] args)
        {
            var game = args.Length > 0 ? Array.IndexOf(Games, args[0]) : 0;
            if (game < 0)
            {
                Console.Error.WriteLine("usage: example [maiden|angler|starburst] [fate]");
                return 2;
            }
            var player = Player.Start(game, args.Length > 1 && args[1] == "fate");
            Console.Write(player.Show());
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Write(Prefix(player.Do(line)));
            }
            Application.Quit();
            return 0;
        }

        private static string Prefix(string output)
        {
            return output.Length > 0 && !output.EndsWith("\n") ? output + Environment.NewLine : output;
        }
    }
}
