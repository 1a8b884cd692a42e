/*
 * When level info arrives for a level ID of 4 or less while the target level is at most Level_04,
 * shows the child Group and bobs this object down and up. Any mouse-down tip event from
 * HelpManager deactivates the object.
 */
using UnityEngine;
using Holoville.HOTween;
public class EquipInfoTip : MonoBehaviour {


	void OnEnable () {
		MenuManager._levelInfo +=Handle_levelInfo;
		HelpManager._disableTip +=Handle_disableTip;
	}



	void Handle_disableTip (MouseType type)
	{
		if (type == MouseType.mouseDown) {
			gameObject.SetActive(false);
		}
	}

	void Handle_levelInfo(LevelInfos info){
		if (info.levelID <= 4 && Manager.TargetLevel <= GuideLevel.Level_04) {
			if(!SlashTools.cancelTutorial){
				// Needs a direct child named Group; FindChild returns null if there is none.
				transform.FindChild("Group").gameObject.SetActive(true);
				Hold();
			}
		}
	}


	void SearchTarget(){
		TipTargetManager father=TipTargetManager.getTipTargetManager("TipCamera");
		Camera son=GetComponentInParent<Camera>();
		GameObject gameObj=father.getGameObjByTag("RewardTip1");
		transform.position=father.thisCameraToOtherCameraPosition(gameObj.transform.position,son);
	}
	void OnDisable() {
		MenuManager._levelInfo -=Handle_levelInfo;
		HelpManager._disableTip -=Handle_disableTip;
	}

	/// <summary>
	/// The same endless down-and-up bob as CharacterInfosTip, but with no tutorial check.
	/// </summary>
	void Hold(){
		HOTween.To (transform, 1f, new TweenParms ().Prop ("position", 
                          transform.position - new Vector3 (0, 0.5f, 0)).OnStepComplete (Up));
	}
	
	void Up(){
		HOTween.To (transform, 0.35f, new TweenParms ().Prop ("position", 
                         transform.position + new Vector3 (0, 0.5f, 0)).Delay (0.5f).OnStepComplete (Hold));
	}
}
