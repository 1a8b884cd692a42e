/*
 * Shows a chest reward tied to lastLevel: closed and dimmed while that level is uncleared, closed
 * and clickable with a pulsing glow once cleared, and open after it is claimed. The claim is
 * stored in player data under the object's name plus the difficulty, and Start reruns shortly
 * after the difficulty panel closes so the state follows the new difficulty.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class ChestRewardButton : MonoBehaviour {

	public LevelButton lastLevel;
	public Image line;
	Image chest;
	public Transform glow;

	void Awake () {
		chest = GetComponent<Image>();
	}

	void OnEnable () {
		MenuManager._difficulty += Handle_difficulty;
	}

	void Handle_difficulty (bool isOpen) {
		if (!isOpen) {
			Invoke("Start",0.01f);
		}
	}

	void OnDisable () {
		MenuManager._difficulty -= Handle_difficulty;
	}

	void Start () {
		// Restores what the locked branch dimmed, e.g. after a difficulty switch.
		chest.color = Color.white;
		line.color = Color.white;
		// E.g. an object named Chest1 on difficulty 2 uses key Chest12; a stored 0 means
		// unclaimed, and ButtonClick writes 1.
		if (TactilePlayerData.GetInt(gameObject.name + Manager.difficultyLevel.ToString()) == 0) {
			SlashTools.SetSprite(chest,"SmallChest");
			if (!lastLevel.infos.IsClear()) {
				Color color = Color.white;
				color.a = 0.75f;
				chest.color = color;
				color.a = 0.5f;
				line.color = color;
				GetComponent<Button>().enabled = false;
				if (glow) {
					glow.gameObject.SetActive(false);
				}
			}else {
				GetComponent<Button>().enabled = true;
				if (glow) {
					glow.gameObject.SetActive(true);
					// Killing first keeps reruns of Start from stacking pulse tweens; the glow
					// then loops between scale 1 and 1.3 forever.
					HOTween.Kill(glow);
					glow.transform.localScale = Vector3.one;
					HOTween.To(glow,1,new TweenParms().Prop("localScale",Vector3.one * 1.3f).Loops(-1,LoopType.Yoyo));
				}
			}
		}else {
			SlashTools.SetSprite(chest,"SmallChestOpen");
			GetComponent<Button>().enabled = false;
			if (glow) {
				glow.gameObject.SetActive(false);
			}
		}
	}

	public void ButtonClick () {
		SlashTools.SetSprite(chest,"SmallChestOpen");
		TactilePlayerData.SetInt(gameObject.name + Manager.difficultyLevel.ToString(),1);
		GetComponent<Button>().enabled = false;
		if (glow) {
			glow.gameObject.SetActive(false);
		}
	}


}
