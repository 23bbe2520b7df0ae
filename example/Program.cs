/*
 * Console entry point: picks the game from the first argument and starts a Player. It prints Show
 * once, then feeds each line from standard input to Player.Do until input ends or
 * Application.QuitRequested, writing each reply. Before exiting with 0 it calls Application.Quit
 * and then waits for queued thread-pool work.
 */
using System;
using System.Threading;
using UnityEngine;

namespace MultiSlot.Example
{
    public static class Program
    {
        /// <summary>
        /// A name's index here is the gameMechanic passed to Player.Start.
        /// </summary>
        private static readonly string[] Games = { "maiden", "angler", "starburst" };

        public static int Main(string[] args)
        {
            // No argument means index 0, "maiden"; an unknown name gives -1 and the usage message
            // with exit code 2.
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
            WaitForBackgroundWork();
            return 0;
        }

        // The game keeps running on a device while work it queued (a mail) is done; here the process waits for it.
        private static void WaitForBackgroundWork()
        {
            // Polls every 100 ms for at most 60000 ms in total, stopping as soon as no work item
            // is queued and no worker thread is busy.
            for (var waited = 0; waited < 60000 && (ThreadPool.PendingWorkItemCount > 0 || BusyWorkers() > 0); waited += 100)
            {
                Thread.Sleep(100);
            }
        }

        private static int BusyWorkers()
        {
            int maxWorkers, maxIo, workers, io;
            ThreadPool.GetMaxThreads(out maxWorkers, out maxIo);
            ThreadPool.GetAvailableThreads(out workers, out io);
            // Busy workers are the maximum less those available: with a maximum of 32767 and 32765
            // free, two are busy. IO threads are not counted.
            return maxWorkers - workers;
        }

        private static string Prefix(string output)
        {
            // Empty output stays empty, so commands with no reply print nothing; other output gets
            // a newline unless it already ends with "\n".
            return output.Length > 0 && !output.EndsWith("\n") ? output + Environment.NewLine : output;
        }
    }
}
