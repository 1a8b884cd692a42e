/*
 * Runs the end-of-battle screens. A victory start resets the chest count and runs a timed sequence
 * that reports the result, slows then restores time, shows the victory panel, raises the later
 * victory steps on the level and slides in the reward boxes; game over shows the fail panel and
 * buttons instead. The _openChest event counts an opening, updates the hint texts or hides
 * unopened tower boxes, and brings the buttons back. getReward builds three rewards with matching
 * weights on its first call per showing, then draws one by weight each call and removes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Holoville.HOTween;
using System.Collections.Generic;

public class VictroyGroup : MonoBehaviour {

	public Image backGround;
	public List<BoxAni> boxes;//宝箱

	public Image rewardGround;//奖励页面
	public Transform buttons;
	public Transform victoryGround;
	public Transform keyGroup;
	public Transform failGround;
	public GameObject chestText1;
	public GameObject chestText2;
	public GameObject chestText3;
	public GameObject pauseButton;

	/// <summary>
	/// Cost of the next opening, indexed by how many chests are already open: first 0, then 20,
	/// then 30.
	/// </summary>
	private int[] openBoxCost = new int[]{0,20,30,30};//开启宝箱载体
	private int curOpenBox;
	private int oldTargetLevel;
	/// <summary>
	/// Parallel to rewards: the weight at each index belongs to the reward at the same index.
	/// </summary>
	private List<int> pros;//奖励概率集合
	private List<ItemData> rewards;//奖励获取

	void Awake(){
		rewardGround.gameObject.SetActive(false);
	}

	void OnEnable () {
		Manager.Level._victroy += Handle_victroy;
		Manager.Level._openChest += Handle_openChest;
		Manager.Level._gameOver += Handle_gameOver;
		// Cleared so the first getReward of this showing builds a fresh reward set.
		Manager.isOpenBox = false;
	}

	//获取载体
	public int getOpenBoxCost(){
		return openBoxCost[curOpenBox];
	}

	//获取载体次数
	public int getOpenBoxCount(){
		return curOpenBox;
	}
	

	private void Handle_gameOver () {
		GameOverShowButtons();
		StartCoroutine(SlashTools.BackGroundSwitch(backGround,0.65f));
		AnalyseUtil.endLevel(Manager.levelInfo.levelID.ToString(),false);
	}

	private void Handle_openChest () {
		curOpenBox++;
		Invoke("ShowButtons",0.5f);
		if (Manager.levelInfo.levelType != LevelInfos.LevelType.Tower) {
			if (curOpenBox == 0) {
				chestText1.SetActive(true);
				chestText2.SetActive(false);
				chestText3.SetActive(false);
			}else if (curOpenBox == 1) {
				chestText1.SetActive(false);
				chestText2.SetActive(true);
				chestText3.SetActive(false);
			}else if (curOpenBox == 2) {
				chestText1.SetActive(false);
				chestText2.SetActive(false);
				chestText3.SetActive(true);
			}
		}else {
			// In tower levels only the opened boxes stay on screen.
			for (int i = 0; i < boxes.Count; i++) {
				if (!boxes[i].getIsOpen()) {
					boxes[i].gameObject.SetActive(false);
				}
			}
		}

	}

	//获取当前宝箱打开次数
	public int getCurOpenBox(){
		return curOpenBox;
	}

	void Handle_victroy (victroyType type) {
		// The battle raises start once; the exp event the sequence raises itself must not restart it.
		if (type == victroyType.start) {
			curOpenBox = 0;
			StartCoroutine(Victroy());
		}
	}

	IEnumerator Victroy () {
		AnalyseUtil.endLevel(Manager.levelInfo.levelID.ToString(),true);
		if (Manager.levelInfo.levelType == LevelInfos.LevelType.normal) {
			MissionManager.addMissionProgress(TaskType.Kill_Pass,1);
		}else if (Manager.levelInfo.levelType == LevelInfos.LevelType.Boss) {
			MissionManager.addMissionProgress(TaskType.Kill_Boss,1);
		}

		// Kept so getRewardData can tell a move from Level_05 to Extra_Module.
		oldTargetLevel = Manager.TargetLevel;

		pauseButton.SetActive(false);
		// WaitForSeconds runs on scaled time, so 0.02 s at scale 0.02 lasts about one real second;
		// the scale then rises by 0.02 per frame until it reaches 0.06, then jumps to 1.
		Time.timeScale = 0.02f;
		yield return new WaitForSeconds(0.02f);
		while (Time.timeScale < 0.06f) {
			Time.timeScale += 0.02f;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		Time.timeScale = 1;
		AudioManager.OnAudioPlay("Victory",0.8f);
		ShowVictoryGround();
		yield return new WaitForSeconds(1);
		// Later steps are raised in order: item pickup at 1 s, moving and dead enemy removal 1.5 s
		// later, experience 0.5 s after that.
		Manager.Level.OnVictroy(victroyType.autoPickItem);
		yield return new WaitForSeconds(1.5f);
		Manager.Level.OnVictroy(victroyType.moveToPos);
		Manager.Level.OnDestroyDeadEnemy();
		yield return new WaitForSeconds(0.5f);
        Manager.Level.OnVictroy(victroyType.exp);
        yield return new WaitForSeconds(1.5f);
		if (Manager.hasPlayerLevelUp) {
			yield return new WaitForSeconds(1.0f);
        }
		StartCoroutine(SlashTools.BackGroundSwitch(backGround,0.5f));
		ShowBoxes();
		// The experience multiplier lasts one victory unless the extra experience purchase is
		// owned.
		if (!PlayerData.HasPurchaseMoreEXP()) {
			Manager.ClearExpMult();
		}
	}

	void OnDisable () {
		Manager.Level._victroy -= Handle_victroy;
		Manager.Level._openChest -= Handle_openChest;
		Manager.Level._gameOver -= Handle_gameOver;
	}

	void ShowBoxes () {
		rewardGround.gameObject.SetActive(true);
		Vector3 pos = new Vector3(rewardGround.transform.localPosition.x,0,rewardGround.transform.localPosition.z);
		// Slides the panel to local y 0 over 0.4 s, then tells the level the chests are shown.
		HOTween.To(rewardGround.transform,0.4f,new TweenParms().Prop("localPosition",pos).Ease(EaseType.EaseOutQuad).OnStepComplete (RewardGroundSoundPlay));
		for (int i = 0; i < boxes.Count; i++) {
			// Boxes start 0.15 s apart, e.g. three at 0.15, 0.30 and 0.45 s.
			StartCoroutine(BoxPlay((i+1) * 0.15f,boxes[i]));
		}
	}

	IEnumerator BoxPlay (float delay, BoxAni box) {
		yield return new WaitForSeconds(delay);
		box.Play();
	}

	void RewardGroundSoundPlay () {
		Manager.Level.OnShowChestFinished();
	}


	void ShowButtons () {
		HOTween.To(buttons,0.35f,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseOutQuad).OnStepComplete(ShowVictroyButtonFinished));
	}

	void GameOverShowButtons () {
		failGround.gameObject.SetActive(true);
		HOTween.To(buttons,0.35f,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseOutQuad).Delay(0.75f));
	}

	void ShowVictroyButtonFinished () {
		Manager.Level.OnShowVictroyButtonFinished();
	}

	void ShowVictoryGround () {
		victoryGround.gameObject.SetActive(true);
	}

	void SwitchText (Text text ,bool isShow) {
		HOTween.Kill(text);
		HOTween.Kill(text.transform);
		Color color = text.color;
		if (isShow) {
			color.a = 1;
			HOTween.To(text,0.5f,"color",color);
			text.transform.localScale = Vector3.one * 3;
			HOTween.To(text.transform,0.3f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack));
		}else {
			color.a = 0;
			HOTween.To(text,0.5f,"color",color);
			HOTween.To(text.transform,0.5f,new TweenParms().Prop("localScale",Vector3.one * 3).Ease(EaseType.EaseInBack));
		}
	}
	
	public ItemData getReward () {
		if (!Manager.isOpenBox) {
			Manager.isOpenBox = true;
			rewards = getRewardData();
			pros = getRewardProbability();
		}
		// Weighted pick: r is drawn in [0, total) and the first index whose running sum exceeds r
		// wins; e.g. weights 20, 35, 45 and r 30 give sums 20 then 55, so index 1.
		int len = pros.Count;
		int total = 0;
		for (int i = 0; i < len; i++) {
			total += pros[i];
		}
		int r = Random.Range(0,total);
		int curR = 0;
		int index = -1;
		// While all three rewards remain on level ids up to 5, the first draw is always the
		// equipment in slot 2.
		if (rewards.Count == 3 && Manager.levelId <= 5) {
			index = 2;
		}else {
			for (int i = 0; i < len; i++) {
				curR += pros[i];
				if (curR > r) {
					index = i;
					break;
				}
			}
			// If no running sum exceeds r, as when all weights are 0, the last entry is taken.
			if (index == -1) {
				index = len - 1;
			}
		}
		ItemData item = rewards[index];
		// Removing the drawn entry from both lists keeps them aligned and prevents the same reward
		// twice.
		pros.RemoveAt(index);
		rewards.RemoveAt(index);
		return item;
	}


	//获取奖励数据
	List<ItemData> getRewardData () {
		List<ItemData> items = new List<ItemData>();
		// Slot 0 is gold, slot 1 strengthening stones and slot 2 equipment, except in towers where
		// all three are the first reward equipment in different amounts.
		for (int i = 0; i < 3; i++) {
			ItemData item = new ItemData();
			//全图宝箱先写死
			if (Manager.levelInfo.levelType != LevelInfos.LevelType.Tower) {

				if (i == 2) {
					item.itemType = ItemType.Equip;
					List<EquipData> rewardEquips = Manager.levelInfo.reward;
					int index = -1;
					// On the move from Level_05 to Extra_Module the first reward equipment whose
					// careers include 2 is chosen; otherwise, or if none has it, a random one.
					if (Manager.TargetLevel == GuideLevel.Extra_Module && oldTargetLevel == GuideLevel.Level_05) {
						int rewardCount = rewardEquips.Count;
						for (int j = 0; j < rewardCount; j++) {
							EquipData edata = rewardEquips[j];
							foreach (string c in edata.careers) {
								if (System.Convert.ToInt32(c) == 2) {
									index = j;
									break;
								}
							}
							if (index != -1) {
								break;
							}
						}
					}
					if (index == -1) {
						index = Random.Range(0,rewardEquips.Count);
					}

						
					EquipData equipData = rewardEquips[index];
					item.itemId = equipData.id;
					item.num = 1;
				}else if (i == 1) {
					List<EquipData> equips = DataRead.getInstance().getEquipDataManager().getEquipTypeList(EquipType.Strengthen);
					equips.Sort();
					// The sorted list is indexed by difficulty, so difficulty 0 takes the first
					// entry.
					EquipData equip = equips[Manager.difficultyLevel];
					item.itemType = ItemType.Equip;
					item.itemId = equip.id;
					item.num = Manager.levelInfo.stoneNum;
				}else {
					item.itemType = ItemType.Gold;
					float pro = getGoldPro();
					// E.g. coinsReward 100 to 200 on difficulty 1 (factor 1.5) yields 150 up to
					// 300, truncated to an integer.
					item.num = (int)Random.Range(Manager.levelInfo.coinsReward.x * pro,Manager.levelInfo.coinsReward.y * pro);
				}
			}else {
				item.itemType = ItemType.Equip;
				List<EquipData> rewardEquips = Manager.levelInfo.reward;
				EquipData equipData = rewardEquips[0];
				item.itemId = equipData.id;
				if (i == 1) {
					item.num = 8;
				}else if (i == 2) {
					item.num = 6;
				}else {
					item.num = 4;
				}
			}
			items.Add(item);
		}
		return items;
	}

	float getGoldPro () {
		if (Manager.difficultyLevel == 0) {
			return 1;
		}else if (Manager.difficultyLevel == 1) {
			return 1.5f;
		}else {
			return 2;
		}
	}

	//获取奖励概率
	List<int> getRewardProbability () {
		List<int> pros = new List<int>();
		if (Manager.levelInfo.levelType != LevelInfos.LevelType.Tower) {
			if (Manager.difficultyLevel == 0) {
				string[] strings = Manager.levelInfo.getPassData().dropPro1;
				// Each difficulty reads its own three weights from the pass data, in slot order
				// gold, stones, equipment.
				pros.Add(System.Convert.ToInt32(strings[0]));
				pros.Add(System.Convert.ToInt32(strings[1]));
				pros.Add(System.Convert.ToInt32(strings[2]));
			}else if (Manager.difficultyLevel == 1) {
				string[] strings = Manager.levelInfo.getPassData().dropPro2;
				pros.Add(System.Convert.ToInt32(strings[0]));
				pros.Add(System.Convert.ToInt32(strings[1]));
				pros.Add(System.Convert.ToInt32(strings[2]));
			}else {
				string[] strings = Manager.levelInfo.getPassData().dropPro3;
				pros.Add(System.Convert.ToInt32(strings[0]));
				pros.Add(System.Convert.ToInt32(strings[1]));
				pros.Add(System.Convert.ToInt32(strings[2]));
			}
		}else {
			// Towers use fixed weights, so the 4, 8 and 6 packs are drawn with weights 20, 35 and
			// 45.
			pros.Add(20);
			pros.Add(35);
			pros.Add(45);
		}
		return pros;
	}
}
