/*
 * A single reward slot in the daily reward panel. Awake reads the amount from the child label and
 * finds the parent DailyRewardGroup; GetReward credits coins, diamonds or one gear item, then
 * marks the slot claimed.
 */
using UnityEngine;

public class RewardSetting : MonoBehaviour
{
	public enum type{
		Coins = 0,
		SkillStones = 1,
		Keys = 2,
		Gears = 3
	}
	public type _type;
	public int rewardCount;
	public GameObject rewardGear;
	
	DailyRewardGroup rewardGroup;
	void Awake () {
		var label = GetComponentInChildren<UnityEngine.UI.Text>();
		if (label)
		{
			// The label's first character is skipped, so "x50" gives 50; the rest must be a whole
			// number or Parse throws.
			rewardCount = int.Parse(label.text.Substring(1));
		}
		rewardGroup = GetComponentInParent<DailyRewardGroup> ();
	}

	public void GetReward()
	{
		// Skill upgrades are paid in coins, so SkillStones pays out coins.
		switch (_type)
		{
		case type.SkillStones:
		case type.Coins:
			PlayerData.SaveCoins(rewardCount, 0, GoldCost.UNKNOWN, null);
			break;
		case type.Keys:
			PlayerData.SaveDiamonds(rewardCount, 0, DiamondCost.UNKNOWN, null);
			break;
		case type.Gears:
			InvertroyManager.AddItem(rewardGear.name,1);
			break;

		default:
			break;
		}
		rewardGroup.SpawnGetIcon (transform);
	}

}
