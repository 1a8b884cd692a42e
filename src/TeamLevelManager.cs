/*
 * Derives the team level as the highest level among the given players, at least 1, stores it under
 * "TeamLevel", shows it in the UI and reports it to analytics.
 */
using UnityEngine;

/// <summary>
/// 控制关卡难度逻辑
/// </summary>
public class TeamLevelManager : MonoBehaviour {

	public static int teamLevel;
	public static int teamFight;
	private static int level = 0;
	// Use this for initialization
	public static void Init () {
	}

	/// <summary>
	/// Sets the team level.
	/// 1.设置团队属性去获得团队等级 
	/// 2.设置团队等级算法
	/// </summary>
	/// <param name="players">Players.</param>
	public static void SetTeamLevel(Players[] players)
	{
		level = 0;
        teamFight = 0;
		for (int i = 0; i < players.Length; i++)
		{
			// Each player gets a fresh PlayerProptery built from its base stats, and the team
			// level is taken from that object's lv.
			players[i].player = new PlayerProptery(players[i].character
			                                       , players[i].baseStr
			                                       , players[i].baseAgi
			                                       , players[i].baseMag
			                                       , players[i].baseSta, false);

			if (players[i].player.lv > level)
			{
				level = players[i].player.lv;
			}
		}

		teamLevel = level;
        // An empty array, or players all at level 0 or 1, still gives team level 1; levels 3, 7
        // and 5 give 7.
        if (teamLevel <= 1)
        {
            teamLevel = 1;
        }
		TactilePlayerData.SetInt ("TeamLevel", teamLevel);
		GameObject teamLevelObj = GameObject.Find("TeamLevelText");
		if (teamLevelObj)
		{
			teamLevelObj.GetComponent<UnityEngine.UI.Text>().text = teamLevel.ToString();
		}
		AnalyseUtil.levelUp ();

		// Rank power reporting starts only from team level 5.
		if (teamLevel >= 5)
		{
			HttpData.instance.startReportRankPower();
		}
	}

	/// <summary>
	/// Reads the stored value rather than the static field.
	/// </summary>
	public static int getTeamLevel()
	{
		return TactilePlayerData.GetInt ("TeamLevel", 1);
	}
}
