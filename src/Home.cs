/*
 * Decides which UI cameras to show when the home scene starts, from the static target and, for
 * Default, from where the player came from. Whatever the branch, the small tip camera is shown and
 * target is reset to Default, so a jump request applies to one load only.
 */
using UnityEngine;

public class Home : MonoBehaviour {

	public static JumpHomeTarget target = JumpHomeTarget.Default;
	

	void Start () {

		if (target == JumpHomeTarget.PlayerInfo_Equip) {
			GameObject player = UIController.Instance.showPlayerInfoCamera();
			player.GetComponent<MyPlayerSettings>().EquipButton();
			UIController.Instance.showTipCamera();
		}else if (target == JumpHomeTarget.PlayerInfo_Skill) {
			GameObject player = UIController.Instance.showPlayerInfoCamera();
			player.GetComponent<MyPlayerSettings>().SkillButton();
			UIController.Instance.showTipCamera();
		}else if (target == JumpHomeTarget.PlayerSelect_Pet) {
			UIController.Instance.showPlayerSelectCamera();
			UIController.Instance.showUICamera();
			UIController.Instance.showTipCamera();
			PetsManager.OnOpenPetGroup(true);
		}else if (target == JumpHomeTarget.InfinityBattle) {
			UIController.Instance.showPlayerSelectCamera();
			UIController.Instance.showUICamera();
			UIController.Instance.showTipCamera();
			MenuManager.OnInfinityBattle(true);
		}else if (target == JumpHomeTarget.Equip_Guide) {
			UIController.Instance.showLevelCamera();
			UIController.Instance.showEquipGuideCamera();
			UIController.Instance.showTipCamera();
		}else if (target == JumpHomeTarget.Default) {
			// The level map opens when returning from a level not bound for camp, or on the first
			// guide level while the tutorial runs; otherwise the player select screen opens and
			// the camp request is consumed.
			if ((LoadingManager.fromLevel == "Level" && !Manager.isToCamp) || ((Manager.TargetLevel == GuideLevel.Level_01 && !SlashTools.cancelTutorial))) {
				UIController.Instance.showLevelCamera();
				UIController.Instance.showTipCamera();
			}else {
				UIController.Instance.showPlayerSelectCamera();
				UIController.Instance.showUICamera();
				UIController.Instance.showTipCamera();
				Manager.isToCamp = false;
			}
		}

		UIController.Instance.showSmallTipCamera();
		target = JumpHomeTarget.Default;
	}
}
