// Stand-in for the Unity engine's Social API, the way to Game Center (a sign-in service that is not
// rebuilt): no one signs in and nothing is sent or shown; each reported score is kept by its
// leaderboard so the host can read it, and the callback hears that it did not go through.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores[board] = score;
            callback(false);
        }

        public static void ShowLeaderboardUI()
        {
        }
    }
}
