// Stand-in for Unity's Social API (UnityEngine.Social), the sign-in, achievement and leaderboard
// service: nothing is sent anywhere; each report is recorded and written to the host's output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Every report made, in order, e.g. "achievement ACHIEVEMENT_ID_X 100" or "score leaderboard_id 42".</summary>
        public static readonly List<string> Reports = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("achievement " + achievementID + " " + progress);
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score " + board + " " + score);
            callback?.Invoke(true);
        }

        private static void Report(string report)
        {
            Reports.Add(report);
            Host.Output("[social] " + report);
        }
    }
}
