/*
 * On Level_04, one frame after start, it finds the Player-tagged objects. It picks the Warrior as
 * the start point and another player as the target, then loops a hand between them. It deactivates
 * when the level reports the extra skill finished.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class ExtraSkillTip : MonoBehaviour {
	public GameObject group;
	public GameObject hand;
	public GameObject startPlayer;
	public GameObject targetPlayer;

	void Start () {
		if (Manager.TargetLevel == GuideLevel.Level_04) {
			if(!SlashTools.cancelTutorial){
				StartCoroutine(SkillTip());
			}
		} 
	}

	IEnumerator SkillTip(){
		yield return new WaitForEndOfFrame();
		GameObject[] players=GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject player in players) {
			Players s_player=player.GetComponent<Players>();
			// Any non-Warrior becomes the target, so with several the last one found wins. A value
			// set in the inspector stays when none of that kind is found.
			if(s_player.character==Characters.Warrior){
				startPlayer=s_player.gameObject;
			}else{
				targetPlayer=s_player.gameObject;
			}
		}
		if(startPlayer&&targetPlayer){
			group.SetActive(true);
			hand.SetActive(true);
			hand.transform.position=startPlayer.transform.position;
			HOTween.To (hand.transform, 2f, new TweenParms ().Prop ("position", targetPlayer.transform.position).Loops (-1, LoopType.Restart));
		}
	}


	void OnEnable () {
		Manager.Level._extraSkillFinished +=Handle_extraSkillFinished;
	}

	void Handle_extraSkillFinished ()
	{
		if(!SlashTools.cancelTutorial){
			gameObject.SetActive(false);
		}
	}

	void OnDisable() {
        Manager.Level._extraSkillFinished -= Handle_extraSkillFinished;
	}
}
