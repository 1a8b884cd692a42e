/*
 * Runs the slot-drag hint on the player info screen. If equip is not finished, it hides several
 * PlayerInfoCamera targets, locks the scrollbar and loops this object from startSlot to
 * weaponSlot. Otherwise it hides fewer targets the later the target level is. Pressing an equip
 * tap deactivates it, and on Level_02 it also deactivates itself once the stored equip flag reads
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
public class EquipTipHand : MonoBehaviour {
	public GameObject startSlot;
	public GameObject weaponSlot;
	public GameObject hand;
	public GameObject scrollBar;
	void Start () {
		if (HelpManager.HasFinishedEquip == 0) {
			if(!SlashTools.cancelTutorial){
				Invoke("TipHand",0.01f);
				hand.SetActive(true);
				scrollBar.GetComponent<Scrollbar>().enabled=false;
			}
		}else{
            // The branches are tested in order, so Level_02 and below take only the first.
            // Level_03 hides three targets, and Level_04 hides only strengthen.
            if (Manager.TargetLevel <= GuideLevel.Level_02 && !SlashTools.cancelTutorial)
            {
                TipTargetManager father = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
                if (father)
                {
                    father.SetTargetActive("skillButton", false);
                    father.SetTargetActive("levelUpTips", false);
                    father.SetTargetActive("propertyButton", false);
                    father.SetTargetActive("strengthen", false);
                }
            }
            else if (Manager.TargetLevel <= GuideLevel.Level_03 && !SlashTools.cancelTutorial)
            {
                TipTargetManager father = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
                if (father)
                {
                    father.SetTargetActive("propertyButton", false);
                    father.SetTargetActive("levelUpTips", false);
                    father.SetTargetActive("strengthen", false);
                }
            }
			else if(Manager.TargetLevel <= GuideLevel.Level_04 && !SlashTools.cancelTutorial){
				TipTargetManager father = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
				if (father)
				{
					father.SetTargetActive("strengthen", false);
				}
			}
		}
	}
	void OnEnable () {
		MenuManager._tapEquip += Handle_tapEquip;
	}

	void Handle_tapEquip (bool isDown)
	{
		if(!SlashTools.cancelTutorial){
			if(isDown){
				gameObject.SetActive(false);
			}
		}
	}
	void OnDisable () {
		MenuManager._tapEquip -= Handle_tapEquip;
	}

	void TipHand(){
		if(!SlashTools.cancelTutorial){
			TipTargetManager father=TipTargetManager.getTipTargetManager("PlayerInfoCamera");
			father.SetTargetActive("skillButton",false);
			father.SetTargetActive("propertyButton",false);
			father.SetTargetActive("levelUpTips",false);
			father.SetTargetActive("strengthen",false);
			father.SetTargetActive("backButton",false);
			transform.position= startSlot.transform.position;
			// Moves this object from the start slot to the weapon slot every 2 seconds, restarting
			// forever until it is killed.
			HOTween.To (transform, 2f, new TweenParms ().Prop ("position", weaponSlot.transform.position).Loops (-1, LoopType.Restart));
		}
	}

	void Update () {
		// Checked every frame without the tutorial flag, so the object deactivates as soon as the
		// stored flag reads 1.
		if(Manager.TargetLevel == GuideLevel.Level_02 && HelpManager.HasFinishedEquip == 1){
			gameObject.SetActive(false);
		}
	}
}
