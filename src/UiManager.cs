/*
 * Drives the battle HUD: applies and toggles the saved auto-fight setting, switches battle speed,
 * pauses and resumes, and each frame refreshes coin and key counts while the shown experience
 * climbs toward Manager.exp. It listens to the level for floor moves, to reapply auto-fight, and
 * for victory, to resize the speed backdrop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Holoville.HOTween;

public class UiManager : MonoBehaviour {
	

	public GameObject autoFightBtn;
	public GameObject cancleAutoFightBtn;
	
	public Text coinsText;//金币text
	public Text expText;
	public Text diamondText;
	public Text keyText;//钥匙text
	/// <summary>
	/// Shown experience, which trails Manager.exp and catches up at expAddSpeed per second.
	/// </summary>
	private float exp;
	public GameObject expUpIcon;
	
	public RectTransform speedGround;//战斗加速背景
	public Image speedButton;//战斗加速button
	public GameObject optionButton;//选项
	public GameObject coinsGroup;
	public GameObject expGroup;
	public GameObject pauseGroup;
	public GameObject potionButton;

	
	void Awake () {
		speedGround.gameObject.SetActive(false);
		coinsGroup.SetActive(true);
		expGroup.SetActive(true);
		coinsText.gameObject.SetActive(false);
		pauseGroup.SetActive(false);
	}

	void Start () {
		bool isAuto = PlayerData.getAutoFight();
		Manager.Level.OnAutoFight(isAuto);
		if (isAuto == true) {
			autoFightBtn.SetActive(false);
			cancleAutoFightBtn.SetActive(true);
		}else {
			autoFightBtn.SetActive(true);
			cancleAutoFightBtn.SetActive(false);
		}

		if (Manager.hasExpMult()) {
			expUpIcon.SetActive(true);
		}

		// Early guide levels hide the auto-fight buttons, and the first one also hides the potion
		// button.
		if (Manager.TargetLevel < GuideLevel.Level_03) {
			autoFightBtn.SetActive(false);
			cancleAutoFightBtn.SetActive(false);
		}
		if (Manager.TargetLevel == GuideLevel.Level_01) {
			potionButton.SetActive(false);
		}
	}

	void OnEnable () {
		Manager.Level.moveNextFloor += HandlemoveNextFloor;
		Manager.Level._victroy += Handle_victroy;
	}

	void Handle_victroy (victroyType type) {
		speedGround.sizeDelta = new Vector2(71,speedGround.sizeDelta.y);
	}

	void HandlemoveNextFloor (int id) {
		if (PlayerData.getAutoFight()) {
			// Reapplied half a second after each floor move while auto-fight is on.
			Invoke("OnAutoFightCheck",0.5f);
		}
	}
	
	IEnumerator AddExp (int _exp) {
		float exp = Manager.exp;
		HOTween.To(this,1,"exp",_exp);
		while (HOTween.IsTweening(this)) {
			expText.text = exp.ToString();
			yield return null;
		}
		yield return null;
	}
	
	void OnDisable () {
		Manager.Level.moveNextFloor -= HandlemoveNextFloor;
		Manager.Level._victroy -= Handle_victroy;
	}
	
	//挂机点击
	public void OnAutoFightClick () {
		bool isAuto = !PlayerData.getAutoFight();
		PlayerData.setAutoFight(isAuto);
		OnAutoFightCheck();
	}

	public void OnAutoFightCheck () {
		bool isAuto = PlayerData.getAutoFight();
		Manager.Level.OnAutoFight(isAuto);
		if (isAuto == true) {
			autoFightBtn.SetActive(false);
			cancleAutoFightBtn.SetActive(true);
		}else {
			autoFightBtn.SetActive(true);
			cancleAutoFightBtn.SetActive(false);
			// Turning auto-fight off also drops a pending delayed check from a floor move.
			CancelInvoke("OnAutoFightCheck");
		}
	}

	//战斗加速点击
	public void OnSpeedButtonClick () {
		// Toggles between 2 and 3, storing 2 for the faster choice and 1 for the other; any scale
		// other than 2 goes to 2.
		if (Time.timeScale == 2) {
			Time.timeScale = 3;
			TactilePlayerData.SetInt("defaulSpeed",2);
			SlashTools.SetSprite(speedButton,"X2");
		}else {
			Time.timeScale = 2;
			TactilePlayerData.SetInt("defaulSpeed",1);
			SlashTools.SetSprite(speedButton,"X1");
		}
	}

	void Update () {

		if (coinsText) {
			coinsText.text = "+ " + Manager.coins.ToString("0");
		}
		if (keyText) {
			keyText.text = "+ " + Manager.keys.ToString();
		}
		// E.g. speed 100 from 0 toward 250 shows x100 after one second and stops at x250; a lower
		// Manager.exp pulls it down at once.
		exp += Manager.expAddSpeed * Time.deltaTime;
		if (exp >= Manager.exp) {
			exp = Manager.exp;
		}
		expText.text = "x" +exp.ToString("0");//经验特化
	}

	public void Pause () {
		if (Manager.TargetLevel < GuideLevel.Extra_Module) {
			return;
		}
		Time.timeScale = 0;
		pauseGroup.SetActive(true);
	}

	public void Continue () {
		Time.timeScale = MySettings.BattleScale;
		pauseGroup.SetActive(false);
	}

	public void returnMap () {
		Time.timeScale = MySettings.NormalScale;
	}
}
