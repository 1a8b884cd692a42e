/*
 * Runs the first-level character-info tutorial. On Level_01 it disables the listed buttons, shows
 * a bobbing tip above the player and, one frame later, disables the enemy's collider. When the
 * level reports player info, the tip moves above the enemy, the enemy's collider turns back on and
 * the player's turns off. When the level then reports enemy info, the player's collider is
 * restored, the attack group shows and a hand loops from the player to the enemy.
 * HelpManager.isCharacterInfoTip gates both info handlers, and only the enemy step clears it. A
 * mouse-up tip event swaps text1 for text2, and victory hides everything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;
public class CharacterInfosTip : MonoBehaviour {
	public GameObject group;
	public GameObject attackGroup;
	public GameObject text1,text2;
	GameObject _player;
	GameObject _enemy;
	public GameObject[] buttons;
	public Transform hand;
	/// <summary>
	/// World position taken in Start before any bobbing; the enemy handler returns the tip here
	/// after killing its tween.
	/// </summary>
	Vector3 startPos;
	void Awake(){
	
	}
	void Start () {
		if (!SlashTools.cancelTutorial) {
			startPos = transform.position;
			if (Manager.TargetLevel == GuideLevel.Level_01) {
				HelpManager.DisableButtons (buttons);
			group.SetActive(true);
			 _player=GameObject.FindGameObjectWithTag("Player");
				// Sets the tip 1.5 units above the top of the player's collider bounds, with z at
				// 0. A top of 2.0 gives y 3.5, and Hold bobs it from there.
				transform.position = new Vector3 (_player.transform.position.x, _player.GetComponent<Collider2D> ().bounds.max.y + 1.5f);
				Hold ();
				StartCoroutine (DisableEnemy ());
				HelpManager.isCharacterInfoTip = true;
			} else {
				gameObject.SetActive (false);
			}
		}
	}
	IEnumerator DisableEnemy(){
		// Waits one frame before the Enemy-tagged lookup. Handle_showPlayerInfo reads _enemy, so
		// this lookup has to run first.
		yield return new WaitForEndOfFrame();
		_enemy = GameObject.FindGameObjectWithTag ("Enemy");
		_enemy.GetComponent<Collider2D> ().enabled = false;
	}
	void OnEnable () {
		Manager.Level._showPlayerInfo += Handle_showPlayerInfo;
		Manager.Level._showEnemyInfo +=Handle_showEnemyInfo;
		HelpManager._disableTip += Handle_disableTip;
		Manager.Level._victroy +=Handle_victroy;
	}

	void Handle_victroy (victroyType type)
	{
		if (!SlashTools.cancelTutorial) {
			gameObject.SetActive (false);
		}
	}

	void Handle_disableTip (MouseType type)
	{
		if (type == MouseType.mouseUp) {
			if(!SlashTools.cancelTutorial){
				// The text swap happens only once; later mouse-up events find text2 already
				// active.
				if(!text2.activeSelf){
					text1.SetActive(false);
					text2.SetActive(true);
					hand.gameObject.SetActive(false);
				}
			}
		}
	}

	void Handle_showEnemyInfo (CharacterLocalization localization, Enemys enemy, Vector3 pos)
	{
		if(!SlashTools.cancelTutorial){
			// Only reports whose pos is exactly Vector3.zero move the tutorial on. Any other
			// report just hides the group.
			if(pos != Vector3.zero){
				group.SetActive(false);
				return;
			}
			if (HelpManager.isCharacterInfoTip) {
				_player.GetComponent<Collider2D> ().enabled = true;
				attackGroup.SetActive (true);
				HOTween.Kill (transform);
				transform.position = startPos;
				// Clearing the flag makes both info handlers skip their guide step from now on.
				HelpManager.isCharacterInfoTip = false;
				
				hand.gameObject.SetActive (true);
				hand.position = _player.transform.position;
				// Moves the hand from the player's position to the enemy's every 2 seconds,
				// restarting each time, until it is killed.
				HOTween.To (hand, 2f, new TweenParms ().Prop ("position", _enemy.transform.position).Loops (-1, LoopType.Restart));
			}
		}
	}

	void Handle_showPlayerInfo (CharacterLocalization localization, Characters character, PlayerProptery player,Vector3 pos)
	{
		if(!SlashTools.cancelTutorial){
			if(pos != Vector3.zero){
				group.SetActive(false);
				return;
			}
			if (HelpManager.isCharacterInfoTip) {
				group.SetActive(true);
				// The bob must be killed before the move, because a live tween would pull the tip
				// back toward its old spot.
				HOTween.Kill (transform);
				StopCoroutine("DisableEnemy");
				_enemy.GetComponent<Collider2D> ().enabled = true;
				transform.position = new Vector3 (_enemy.transform.position.x, _enemy.GetComponent<Collider2D> ().bounds.max.y + 1.5f);
				Hold ();
				_player.GetComponent<Collider2D> ().enabled = false;
			}
		}
	}
	void OnDisable() {
		Manager.Level._showPlayerInfo -= Handle_showPlayerInfo;
		Manager.Level._showEnemyInfo -=Handle_showEnemyInfo;
		HelpManager._disableTip -= Handle_disableTip;
		Manager.Level._victroy -=Handle_victroy;
	}

	/// <summary>
	/// Hold and Up call each other on completion. The tip goes down 0.5 over 1 second, then after a
	/// 0.5 second pause rises 0.5 over 0.35 seconds, and repeats until HOTween.Kill on this
	/// transform.
	/// </summary>
	void Hold(){
		if (!SlashTools.cancelTutorial) {
			HOTween.To (transform, 1f, new TweenParms ().Prop ("position", 
                      transform.position - new Vector3 (0, 0.5f, 0)).OnStepComplete (Up));
		}
	}
	
	void Up(){
		if (!SlashTools.cancelTutorial) {
			HOTween.To (transform, 0.35f, new TweenParms ().Prop ("position", 
                   transform.position + new Vector3 (0, 0.5f, 0)).Delay (0.5f).OnStepComplete (Hold));
		}
	}
}
