// Stand-in for the platform sign-in plugin (Android Java class com.lorronex.tools.Plat): Google and Facebook sign-in, leaderboards, share.
using System;
using System.Collections.Generic;

namespace com.lorronex.tools
{
    public static class Plat
    {
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static string signIn(string plat) => "{\"status\":0,\"message\":\"signed in " + plat + "\"}";

        public static string signOut(string plat) => "{\"status\":0,\"message\":\"signed out " + plat + "\"}";

        public static void submitScore(string board, long score)
        {
            if (!boards.TryGetValue(board, out long best) || score > best) boards[board] = score;
        }

        public static void showRank(string board) =>
            Console.WriteLine("[Plat] board " + board + ": " + (boards.TryGetValue(board, out long best) ? best.ToString() : "no score"));

        public static void share(string text) => Console.WriteLine("[Plat] share: " + text);
    }
}
