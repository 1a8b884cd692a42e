/*
 * Guides the level-up step of Level_04 with hand1. It first points at playerInfo, or at toMap if
 * the stored level-up flag is set. Opening player set moves the hand to propertyButton, the player
 * info click moves it to addButton, and adding stats marks level-up done and points the hand left
 * at the back button. Closing player set moves it to toMap. Other levels hide this object and, up
 * to Level_04, the shop, pet, sign and gift targets.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class LevelUpTip : MonoBehaviour {
	public GameObject[] buttons;
	public GameObject hand1;

	public GameObject group;
	void Start(){
		if (Manager.TargetLevel == GuideLevel.Level_04 && !SlashTools.cancelTutorial) {
			// Exactly one of these two checks passes, choosing between the playerInfo hand and the
			// toMap hand.
			if (HelpManager.HasFinishedLevelUp == 0) {
				Invoke ("DisableButtons", 0.1f);
			}
			if (HelpManager.HasFinishedLevelUp != 0) {
				Invoke ("toMap", 0.1f);
			}
		} else {
			gameObject.SetActive (false);
            if (Manager.TargetLevel <= GuideLevel.Level_04&&!SlashTools.cancelTutorial)
            {
                TipTargetManager father = TipTargetManager.getTipTargetManager("UICamera");
                if (father != null)
                {
					father.SetTargetActive("shop",false);
                    father.SetTargetActive("pet", false);
                    father.SetTargetActive("sign", false);
                    father.SetTargetActive("gift", false);
                }
            }
		}
	}

	void DisableButtons () {
		group.SetActive(true);
		hand1.SetActive(true);
		TipTargetManager father=TipTargetManager.getTipTargetManager("UICamera");
		father.objToTargetPostion(hand1,"playerInfo");	
		hand1.transform.localPosition+=new Vector3(0,140,0);
		HelpManager.TipMoveLoop(hand1.transform,-0.5f);
	}
	
	void OnEnable () {
		MenuManager._playerSet +=Handle_playerSet;
		MenuManager._playerInfoButtonClick+=Handle_playerInfoButtonClick;
		MenuManager._addStats +=Handle_addStats;
		MenuManager._playerSelector+=Handle_playerSelector;
		MenuManager._levelInfo+=Handle_levelInfo;
	}

	void Handle_levelInfo (LevelInfos info)
	{
		if (!SlashTools.cancelTutorial) {
			
		}
	}
	void Handle_playerSelector (bool isOpen)
	{
		if(!SlashTools.cancelTutorial){
			if(!isOpen){
				// Closing the selector ends this tip only once stats have been added.
				if(HelpManager.HasFinishedLevelUp == 1){
					gameObject.SetActive(false);
				}		
			}else{
				group.SetActive(false);
				StartCoroutine(DisablePlayer());
			}
		}
		
	}
	IEnumerator DisablePlayer(){
		yield return new WaitForEndOfFrame();
	}
	void Handle_addStats ()
	{
		if(!SlashTools.cancelTutorial){
			allSetActiveFalse();
			if (HelpManager.HasFinishedLevelUp == 0) {
				// The flag is stored, so a later Start on Level_04 goes straight to the toMap
				// hand.
				HelpManager.HasFinishedLevelUp = 1;
			}
			TipTargetManager father=TipTargetManager.getTipTargetManager("PlayerInfoCamera");
			father.SetTargetActive("backButton",true);
			hand1.SetActive(true);
			// Set outright, so adding stats again does not turn the hand further.
			hand1.transform.eulerAngles=new Vector3(0,0,-90);
			father.objToTargetPostion(hand1,"backButton");
			hand1.transform.localPosition+=new Vector3(150,0,0);
			HelpManager.TipMoveLoop_Left(hand1.transform,-0.5f);
		}
	}

	void Handle_playerInfoButtonClick ()
	{
		if(!SlashTools.cancelTutorial){
			allSetActiveFalse();
			TipTargetManager father=TipTargetManager.getTipTargetManager("PlayerInfoCamera");
			hand1.SetActive(true);
			father.objToTargetPostion(hand1,"addButton");
			// Turned 180 degrees and set 100 local units below the add button before the bob
			// starts.
			hand1.transform.eulerAngles=new Vector3(0,0,180);
			hand1.transform.localPosition+=new Vector3(0,-100,0);
			HelpManager.TipMoveLoop(hand1.transform,-0.5f);
		}
	}

	void Handle_playerSet (bool isOpen)
	{
		if(isOpen && !SlashTools.cancelTutorial){
			allSetActiveFalse();
			Invoke("playerInfoButtonGuide",0.1f);
		}else{
			allSetActiveFalse();
			Invoke("toMapShow",0.1f);
		}
	}
	void toMapShow ()
	{
		TipTargetManager father=TipTargetManager.getTipTargetManager("UICamera");
		father.SetTargetActive("toMap", true);
		Invoke("toMap",0.1f);
	}

	void toMap ()
	{
		TipTargetManager father=TipTargetManager.getTipTargetManager("UICamera");
		hand1.SetActive(true);
		father.objToTargetPostion(hand1,"toMap");	
		hand1.transform.eulerAngles=Vector3.zero;
		hand1.transform.localPosition+=new Vector3(0,140,0);
		HelpManager.TipMoveLoop(hand1.transform,-0.5f);
	}
	
	void playerInfoButtonGuide ()
	{
		TipTargetManager father=TipTargetManager.getTipTargetManager("PlayerInfoCamera");
		// Hides the back button while the hand points at propertyButton; Handle_addStats shows it
		// again.
		father.SetTargetActive("backButton",false);
		hand1.SetActive(true);
		father.objToTargetPostion(hand1,"propertyButton");
		hand1.transform.eulerAngles=new Vector3(0,0,180);
		hand1.transform.localPosition+=new Vector3(0,-100,0);
		HelpManager.TipMoveLoop(hand1.transform,-0.5f);
	}
	void allSetActiveFalse(){
		hand1.SetActive(false);
		// Kills the bob so that the next TipMoveLoop call can start fresh at the new target.
		HelpManager.TipMoveKill(hand1.transform);
		group.SetActive(false);
	}
	
	void OnDisable() {
		MenuManager._playerSet -=Handle_playerSet;
		MenuManager._playerInfoButtonClick-=Handle_playerInfoButtonClick;
		MenuManager._addStats -=Handle_addStats;
		MenuManager._playerSelector-=Handle_playerSelector;
		MenuManager._levelInfo-=Handle_levelInfo;
	}
}
