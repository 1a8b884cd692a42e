/*
 * Holds the shared tutorial state and helpers. Completion flags are read and written through
 * TactilePlayerData under string keys: the bool methods test for non-zero, and the int properties
 * expose the raw stored value. Static events with raise helpers let menus and levels notify the
 * tip scripts, which subscribe in OnEnable and unsubscribe in OnDisable. DisableButtons turns off
 * input components, and the Transform extensions start or kill the endless bobbing used to point
 * hands.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
public static class HelpManager{
	/// <summary>
	/// 是否正在引导角色信息
	/// </summary>
	public static bool isCharacterInfoTip;

	/// <summary>
	/// 是否完成自动攻击指引
	/// </summary>
	/// <returns><c>true</c> if this instance has finished auto attack tip; otherwise, <c>false</c>.</returns>
	public static bool HasFinishedAutoAttackTip(){
		// Stored as an int, so any non-zero value counts as finished.
		return TactilePlayerData.GetInt("HasFinishedAutoAttackTip")!=0;
	}
	/// <summary>
	/// 完成自动攻击指引
	/// </summary>
	public static void FinishAutoAttackTip(){
		TactilePlayerData.SetInt("HasFinishedAutoAttackTip",1);
	}
	/// <summary>
	/// 是否完成技能石指引
	/// </summary>
	/// <returns><c>true</c> if this instance has finished skill stone tip; otherwise, <c>false</c>.</returns>
	public static bool HasFinishedSkillStoneTip(){
		return TactilePlayerData.GetInt("HasFinishedSkillStoneTip")!=0;
	}
	/// <summary>
	/// 完成技能石指引
	/// </summary>
	public static void FinishedSkillStoneTip(){
		TactilePlayerData.SetInt("HasFinishedSkillStoneTip",1);
	}
	/// <summary>
	/// 是否完成装备引导
	/// </summary>
	/// <value>The has finished equip.</value>
	public static int HasFinishedEquip {
		// Raw stored int; the tip scripts compare it against 0 and 1.
		get{return TactilePlayerData.GetInt("HasFinishedEquip");}
		set{TactilePlayerData.SetInt("HasFinishedEquip",value);}
	}
	/// <summary>
	/// 是否完成升级引导
	/// </summary>
	/// <value>The has finished level up.</value>
	public static int HasFinishedLevelUp {
		get{return TactilePlayerData.GetInt("HasFinishedLevelUp");}
		set{TactilePlayerData.SetInt("HasFinishedLevelUp",value);}
	}
	/// <summary>
	/// 是否完成角色装备指引
	/// </summary>
	public static int hasFinishedUpEquip {
		get{return TactilePlayerData.GetInt("hasFinishedUpEquip",0);}
		set{TactilePlayerData.SetInt("hasFinishedUpEquip",value);}
	}
	/// <summary>
	/// 是否解锁角色
	/// </summary>
	public static int HasUnlockPlayer {
		
		get{return TactilePlayerData.GetInt("HasUnlockPlayer");}
		set{TactilePlayerData.SetInt("HasUnlockPlayer",value);}
	}
	/// <summary>
	/// 是否让英雄上场
	/// </summary>
	public static int HasPlayerToBattle {
		
		get{return TactilePlayerData.GetInt("HasPlayerToBattle");}
		set{TactilePlayerData.SetInt("HasPlayerToBattle",value);}
	}
	public delegate void DisableTip(MouseType type);
	public static event DisableTip _disableTip;
	public delegate void PlayerSkillButtonClick();
	public static event PlayerSkillButtonClick _playerSkillButtonClick;
	public delegate void PlayerSkillUpgradeClick();
	public static event PlayerSkillUpgradeClick _playerSkillUpgradeClick;
	public delegate void FinishedEquipTip();
	public static event FinishedEquipTip _finishedEquipTip;
	/// <summary>
	/// The null check skips raising when nothing is subscribed. CharacterInfosTip acts on mouseUp
	/// and EquipInfoTip on mouseDown.
	/// </summary>
	public static void OnDisableTip(MouseType type){
		if (_disableTip != null) {
			_disableTip(type);
		}
	}
	public static void OnPlayerSkillButtonClick(){
		if (_playerSkillButtonClick != null) {
			_playerSkillButtonClick();
		}
	}
	public static void OnPlayerSkillUpgradeClick(){
		if (_playerSkillUpgradeClick != null) {
			_playerSkillUpgradeClick();
		}
	}
	public static void OnFinishedEquipTip(){
		if (_finishedEquipTip != null) {
			_finishedEquipTip();
		}
	}
	public static void DisableButtons(GameObject[] buttons){
		foreach(GameObject button in buttons){
			// Null entries are skipped. Each Button, Collider2D, Toggle, ScrollRect or Collider
			// found is disabled, and nothing here turns them back on.
			if(button!=null){

				Button but=button.GetComponent<Button>();
				if(but){
				but.enabled=false;
				}
				Collider2D col2D=button.GetComponent<Collider2D>();
				if(col2D){
					col2D.enabled=false;
				}
				Toggle tog=button.GetComponent<Toggle>();
				if(tog){
					tog.enabled=false;
				}
				ScrollRect sor=button.GetComponent<ScrollRect>();
				if(sor){
					sor.enabled=false;
				}



				Collider col=button.GetComponent<Collider>();
				if(col!=null){
					col.enabled=false;
				}
			}
		}
	}
	/// <summary>
	/// Yoyo loop: with distance -0.5 the target goes 0.5 down over 1 second and back, forever. A
	/// transform that is already tweening is left as it is, so callers kill its tween first before
	/// retargeting.
	/// </summary>
	public  static void TipMoveLoop(this Transform target,float distance){
		if (!HOTween.IsTweening (target)) {
			HOTween.To (target.transform, 1f, new TweenParms ().Prop ("position", 
			       target.transform.position + new Vector3 (0, distance, 0)).Loops (-1, LoopType.Yoyo));	
		}
	}
	public  static void TipMoveKill(this Transform target){
		HOTween.Kill (target.transform);
	}
	/// <summary>
	/// Same as TipMoveLoop but along x; -0.5 swings the hand left, toward a target placed to its
	/// left.
	/// </summary>
	public  static void TipMoveLoop_Left(this Transform target,float distance){
		if (!HOTween.IsTweening (target)) {
			HOTween.To (target.transform, 1f, new TweenParms ().Prop ("position", 
			    target.transform.position + new Vector3 (distance, 0, 0)).Loops (-1, LoopType.Yoyo));	
		}
	}
}
