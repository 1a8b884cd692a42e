/*
 * Guides the equip step of Level_02 with hand1. On start it points the hand at playerInfo, or at
 * toMap if the stored equip flag is already set, and on other levels it hides itself and, up to
 * Level_02, the shop, pet, sign and gift targets. MenuManager events then move the hand. Closing
 * player set points it at toMap after two 0.1 second delays, and the finished-equip event turns it
 * toward the back button. Opening or closing screens clears the hand first through
 * allSetActiveFalse.
 */
using UnityEngine;
public class EquipTip : MonoBehaviour {

	public GameObject group;

	public GameObject hand1;

	void Start(){
		if (Manager.TargetLevel == GuideLevel.Level_02 && !SlashTools.cancelTutorial) {
			if (HelpManager.HasFinishedEquip == 0) {
				// Invoke finds methods by their name string, so renaming DisableButtons or toMap
				// breaks these calls without a compile error.
				Invoke("DisableButtons",0.1f);
			} else {
				Invoke("toMap",0.1f);
			}
		} else {		
			gameObject.SetActive (false);
            if (Manager.TargetLevel <= GuideLevel.Level_02&&!SlashTools.cancelTutorial)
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
			// objToTargetPostion places the hand, then it is lifted 140 local units, so the -0.5
			// bob moves it down toward the target.
			hand1.transform.localPosition+=new Vector3(0,140,0);
			HelpManager.TipMoveLoop(hand1.transform,-0.5f);
	}
	
	void OnEnable () {
		MenuManager._playerSelector +=Handle_playerSelector;
		MenuManager._playerSet +=Handle_playerSet;
		HelpManager._finishedEquipTip+=Handle_finishedEquipTip;
		MenuManager._levelInfo+=Handle_levelInfo;

	}

	void Handle_levelInfo (LevelInfos info)
	{
		
	}

	void Handle_finishedEquipTip ()
	{
		if(!SlashTools.cancelTutorial){
			TipTargetManager father=TipTargetManager.getTipTargetManager("PlayerInfoCamera");
			father.SetTargetActive("backButton",true);
			hand1.SetActive(true);
			// Rotate turns relative to the current angle; toMap later sets eulerAngles back to
			// zero.
			hand1.transform.Rotate(0,0,-90);
			father.objToTargetPostion(hand1,"backButton");
			hand1.transform.localPosition+=new Vector3(150,0,0);
			HelpManager.TipMoveLoop_Left(hand1.transform,-0.5f);
		}
	}

	void Handle_playerSet (bool isOpen)
	{
		if(!SlashTools.cancelTutorial){
			if(isOpen){
				allSetActiveFalse();
			}else{
				allSetActiveFalse();
				Invoke("toMapShow",0.1f);
			}
		}
	}

	void toMapShow ()
	{
		TipTargetManager father=TipTargetManager.getTipTargetManager("UICamera");
		father.SetTargetActive("toMap", true);
		// Pointing waits a further 0.1 seconds after the toMap target is activated.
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
	
	void Handle_playerSelector (bool isOpen)
	{
		if(!SlashTools.cancelTutorial){
			if(isOpen){
				group.SetActive(false);
			}else{
				allSetActiveFalse();
			}
		}

	}
	void allSetActiveFalse(){
		hand1.SetActive(false);
		// Killing the tween matters: TipMoveLoop starts nothing while the transform is still
		// tweening, so the hand would keep bobbing around its old target.
		HelpManager.TipMoveKill(hand1.transform);
		group.SetActive(false);
	}
	void OnDisable() {
		MenuManager._playerSelector -=Handle_playerSelector;
		MenuManager._playerSet -=Handle_playerSet;
		HelpManager._finishedEquipTip-=Handle_finishedEquipTip;
		MenuManager._levelInfo-=Handle_levelInfo;
	}
}
