/*
 * Keeps a HUD panel's combat power, team level and head icon in step with static events. OnEnable
 * draws the head sprite at once and subscribes to CombatPowerManager's refresh event and to this
 * class's own head-icon event, and OnDisable unsubscribes, so only enabled panels react. The power
 * and level texts are written only when the refresh event fires, not on enable. OpenLeaderBoard
 * hands off to MyGameCenter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatGroup : MonoBehaviour
{
	public delegate void ChangeHeadIcon();

	public static event ChangeHeadIcon _changeHeadIcon;
	/// <summary>
	/// Raise this after the player's head choice changes; with no enabled panel subscribed it does
	/// nothing.
	/// </summary>
	public static void OnChangeHeadIcon()
	{
		if (_changeHeadIcon != null) {
			_changeHeadIcon ();
		}
	}

	//战力显示
	public Text combatPowerText;

	public GameObject loadingIcon;

	//角色等级
	public Text levelText;

	//角色头像
	public Image headIcon;

	void OnEnable()
	{
		SlashTools.SetSprite (this.headIcon, "main_ui_head_"+PlayerData.getPlayerHead());
		CombatPowerManager._refreshCombatPower += Handle_refreshCombatPower;
		_changeHeadIcon += Handle_changeHeadIcon;
	}
	/// <summary>
	/// When opened at or past tutorial level Level_05, the panel slides in from 10 units to the
	/// left over 0.35 seconds; killing tweens on the transform first stops an older slide from
	/// fighting the new one. Below that level the panel is hidden instead.
	/// </summary>
	void Handle_playerSelector(bool isOpen)
	{
		if (isOpen) {
			int targetLevel = Manager.TargetLevel;
			if (targetLevel >= GuideLevel.Level_05 && Application.platform != RuntimePlatform.OSXPlayer) {
				Holoville.HOTween.HOTween.Kill (this.transform);
				Vector3 targetPos = this.transform.position;
				Vector3 toPos = targetPos - new Vector3 (10, 0, 0);
				this.transform.position = toPos;
				Holoville.HOTween.HOTween.To (this.transform, 0.35f, new Holoville.HOTween.TweenParms ().Prop ("position", targetPos).Ease (Holoville.HOTween.EaseType.EaseOutSine));
			} else {
				this.gameObject.SetActive (false);
			}

		}
	}

	void Handle_changeHeadIcon ()
	{
		SlashTools.SetSprite (this.headIcon, "main_ui_head_"+PlayerData.getPlayerHead());

	}
	
	void Handle_refreshCombatPower ()
	{
		combatPowerText.text = CombatPowerManager.GetCombatPower().ToString();
		levelText.text = TeamLevelManager.teamLevel.ToString();
	}

	void OnDisable()
	{
		CombatPowerManager._refreshCombatPower -= Handle_refreshCombatPower;
		_changeHeadIcon -= Handle_changeHeadIcon;
		_changeHeadIcon -= Handle_changeHeadIcon;
	}
	public void OpenLeaderBoard()
	{
		MyGameCenter.ShowLeaderboard ();
	}
}
