using UnityEngine;

/// <summary>
/// Game Center through the engine's Social API: the fighting capacity leaderboard.
/// </summary>
public static class MyGameCenter
{
    public const string FightingCapacityBoard = "FightingCapacity";

    public static void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public static void ReportFightingCapacity(long score)
    {
        Social.ReportScore(score, FightingCapacityBoard, success => { });
    }
}
