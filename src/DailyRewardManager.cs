/*
 * Static hub for the daily reward: an event that opens or closes the DailyRewardGroup panel, and a
 * stored 0/1 flag marking whether today's reward was claimed.
 */
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
	public delegate void DailyRewardHnadler(bool isOpen);

	public static event DailyRewardHnadler _dailyReward;
	
	public static void OnDailyReward(bool isOpen)
	{
		if (_dailyReward != null)
		{
			_dailyReward(isOpen);
		}
	}

	public static bool HasDailyRewardFinidhed()
	{
		if (TactilePlayerData.GetInt ("HasDailyRewardFinidhed") == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetDailyReward()
	{
		TactilePlayerData.SetInt ("HasDailyRewardFinidhed", 1);
	}

	public static void ClearDailyReward()
	{
		TactilePlayerData.SetInt ("HasDailyRewardFinidhed", 0);
	}


}
