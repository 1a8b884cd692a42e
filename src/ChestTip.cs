/*
 * On Level_02, shows the group and a bobbing hand1 once the chest display finishes. When the
 * victory button display finishes, it hides hand1 and bobs hand2 at the toCamp target of
 * BattleUiCamera.
 */
using UnityEngine;
public class ChestTip : MonoBehaviour {
	public GameObject group;
	public GameObject hand1;
	public GameObject hand2;
	void OnEnable () {
		Manager.Level._showChestFinished += Handle_showChestFinished;
		Manager.Level._showVictroyButtonFinished +=Handle_showVictroyButtonFinished;
	}

	void Handle_showVictroyButtonFinished ()
	{
		if (Manager.TargetLevel == GuideLevel.Level_02) {
			if(!SlashTools.cancelTutorial){
				hand1.SetActive(false);
				hand2.SetActive(true);
				TipTargetManager.objToTargetPostion (hand2, "BattleUiCamera", "toCamp");
				// Lifts hand2 120 local units above the toCamp target, so the -0.5 bob is measured
				// from there.
				hand2.transform.localPosition+=new Vector3(0,120,0);
				HelpManager.TipMoveLoop(hand2.transform,-0.5f);
			}		
		}
	}
	void Handle_showChestFinished ()
	{
		if (Manager.TargetLevel == GuideLevel.Level_02) {
			if(!SlashTools.cancelTutorial){
				group.SetActive(true);
				hand1.SetActive(true);
				HelpManager.TipMoveLoop(hand1.transform,-0.5f);
			}		
		}
	}
	void OnDisable() {
		Manager.Level._showChestFinished -= Handle_showChestFinished;
		Manager.Level._showVictroyButtonFinished -=Handle_showVictroyButtonFinished;
	}

}
