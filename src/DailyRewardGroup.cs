/*
 * Runs the daily sign-in reward panel. DailyRewardManager's event opens or closes it; opening
 * first passes a network check, then CheckServerTime ticks the claimed slots, shows the claim
 * button when the server day differs from the stored last-claim day, and fades the background in.
 * RewardButton grants the SignData for the current day index, stores today as the last date and
 * advances the index, which wraps to 0 after the last slot. The index and last date persist in
 * TactilePlayerData under "DailyID" and "DailyLastDate".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyRewardGroup : MonoBehaviour
{
	public List<Transform> rewards;

	public UnityEngine.UI.Image backGround;
	public GameObject connectMask;

	public GameObject rewardButton;

	void Awake()
	{
	}

	void Start()
	{
		// Start only checks when the guide has reached Extra_Module and a server time is already
		// known; on a new day CheckServerTime(true) also opens the panel.
		if (Manager.TargetLevel >= GuideLevel.Extra_Module && DataRead.getInstance ().getOtherDataManager ().timeData.isGetSeverTime) {
			totalSeconds = DataRead.getInstance ().getOtherDataManager ().timeData.getTimeStamp ();
			DateTime currentTime = SlashTools.UnixTimeStampToDateTime (totalSeconds);
			DateTime lastTime = GetLastDate ();
			// Whole dates are compared, so the same day number in a different year is a new day.
			if (currentTime.Date != lastTime.Date) {
				CheckServerTime (true);
			}
		}

	}

	void OnEnable()
	{
		
		DailyRewardManager._dailyReward += Handle_dailyReward;
	


	}
	void OnDisable()
	{
		DailyRewardManager._dailyReward -= Handle_dailyReward;
	
	}

	void Handle_dailyReward (bool isOpen)
	{
		if (isOpen) {
			DataRead.getInstance ().getOtherDataManager ().timeData.networkCheck (() => {
				CheckServerTime ();
			}, null);
		} else {
			GroupSwitch (false);
		}
	}

	/// <summary>
	/// Server Unix timestamp in seconds, refreshed by CheckServerTime and read by SetLastDate, so
	/// CheckServerTime must run before a claim.
	/// </summary>
	public int totalSeconds;
	void CheckServerTime(bool isStartCall = false)
	{
		totalSeconds = DataRead.getInstance ().getOtherDataManager ().timeData.getTimeStamp ();


		// A stored index at or past the slot count, for example after the list was made shorter,
		// restarts the cycle at slot 0.
		if (GetDailyId () >= rewards.Count) {
			ResetDailyId ();
		}
		for (int i = 0; i < rewards.Count; i++) {
			Transform getIcon = rewards [i].FindChild ("getIcon");



			// Slots before the current index show the claimed tick; with index 3, slots 0 to 2 are
			// ticked.
			if (i < GetDailyId ()) {
				getIcon.gameObject.SetActive (true);
			} else {

				getIcon.gameObject.SetActive (false);

			}
		}
		DateTime currentTime = SlashTools.UnixTimeStampToDateTime (totalSeconds);
		DateTime lastTime = GetLastDate ();
		if (currentTime.Date != lastTime.Date) {
			rewardButton.SetActive (true);
			// A new day clears the claimed flag, so Notification schedules the reminder again.
			DailyRewardManager.ClearDailyReward ();
		} else {
			rewardButton.SetActive (false);
		}
		GroupSwitch (true);
	}

	public void SpawnGetIcon (Transform target)
	{
		Transform getIcon = target.FindChild ("getIcon");
		getIcon.gameObject.SetActive (true);
	}
	public void RewardButton ()
	{
		// Order matters: GetReward reads the index before SetDailyID advances it, and id is
		// captured first, so the effect lands on the slot just claimed even when the index wraps
		// to 0.
		DataRead.getInstance ().getOtherDataManager ().timeData.networkCheck(()=>{
			int id = GetDailyId ();

			SignData signData = DataRead.getInstance ().getSignDataManager ().getSignDataByDayIndex (id);
			GetReward (signData);
			SetLastDate ();
			this.rewardButton.SetActive (false);
			SetDailyID ();
			GameObject rewardEffect = GameObject.Find ("DailyRewardEffect");
			rewardEffect.transform.position = new Vector3 (rewards [id].transform.position.x, rewards [id].transform.position.y, rewardEffect.transform.position.z);
			rewardEffect.GetComponent<ParticleSystem> ().Play ();
			AudioManager.OnAudioPlay ("Purchase", 1f, 2f, false, 0f);
			DailyRewardManager.SetDailyReward ();
		},null);

	}



	public void GetReward (SignData signData)
	{
		
		DataRead.getInstance ().AddResource (signData.itemType, signData.itemId, signData.num);
		SpawnGetIcon (rewards[GetDailyId()]);

	}
		

	public void CloseButton ()
	{

		DailyRewardManager.OnDailyReward (false);
		AudioManager.OnAudioPlay ("Button01", 1f, 1f, false, 0f);
	}

	DateTime GetLastDate ()
	{
		// With no stored date the default parses to a date that differs from the server's current
		// date, so a first-time player gets a claimable day.
		return DateTime.Parse (TactilePlayerData.GetString ("DailyLastDate", "1970-11-11 11:11:11"));
	}
		
	void SetLastDate ()
	{
		DateTime currentTime = SlashTools.UnixTimeStampToDateTime (totalSeconds);
		// Only the date is kept, with a midnight time; the string uses the current culture's short
		// date format and DateTime.Parse reads it back with the same culture.
		string timeString = currentTime.ToShortDateString () + " 00:00:00";
		TactilePlayerData.SetString ("DailyLastDate", timeString);
	}

	int GetDailyId ()
	{
		return TactilePlayerData.GetInt ("DailyID");
	}

	void SetDailyID ()
	{
		
		// With 7 slots, index 6 becomes 7 and is then reset to 0.
		TactilePlayerData.SetInt ("DailyID", TactilePlayerData.GetInt ("DailyID") + 1);
		if (GetDailyId () >= rewards.Count) {
			ResetDailyId ();
		}

	}
	void ResetDailyId ()
	{
		TactilePlayerData.SetInt ("DailyID", 0);
	}




	void GroupSwitch (bool isOpen)
	{
		if (isOpen) {
			StartCoroutine (SlashTools.BackGroundSwitch (backGround, 0.75f));
		} else {
			StartCoroutine (SlashTools.BackGroundSwitch (backGround, 0f));
		}

		// The child named "Group" holds the visible content; FindChild returns null if it is
		// missing.
		this.transform.FindChild ("Group").gameObject.SetActive (isOpen);
	}
}
