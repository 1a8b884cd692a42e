/// <summary>
/// Stand-in of the Game Center sign-in service: the leaderboard is not shown, and a reported score
/// is only kept in lastReportedScore.
/// </summary>
public static class MyGameCenter
{
    public static long lastReportedScore;

    public static void ShowLeaderboard()
    {
    }

    public static void ReportFightingCapacity(long score)
    {
        lastReportedScore = score;
    }
}
