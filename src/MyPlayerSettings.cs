/*
 * Controls the player screen camera and its three tabs: info, skill and equipment. Each tab button
 * shows its own panel and selection highlight and hides the others, unless the current tutorial
 * guide level blocks that tab. CharacterButton leaves for the player select view under similar
 * guide checks. Menu events are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class MyPlayerSettings : MonoBehaviour {
	public GameObject playerGroup;
	public GameObject playerInfos;
	public GameObject backGround;
	public GameObject characterInfo;
	public GameObject characterSkill;
	public GameObject characterEquip;
	
	public Transform switchGroup;
	public Transform itemSwitchGroup;
	public Transform displayRoot;
	
	public PlayerSmallInfoSwitch playerSmallInfo;
	public PlayerClassSwitch playerClassSwitch;
	
	public GameObject invertorySelect;
	public GameObject skillsSelect;
	public GameObject characterSelect;
	
	public Transform[] buttons;
	private float buttonStartY;
	private float buttonTargetPosY;
	
	public Color activateColor;
	public Color disableColor;
	
	/// <summary>
	/// Camera on this same object; its depth decides whether the player screen draws over other
	/// views.
	/// </summary>
	private Camera camera;
	
	void Awake () {
		camera = GetComponent<Camera>();
		// Equipment is the default tab: its panel and highlight start shown, the others hidden.
		characterInfo.SetActive(false);	
		characterSkill.SetActive(false);	
		characterEquip.SetActive(true);	
		invertorySelect.SetActive(true);
		skillsSelect.SetActive(false);
		characterSelect.SetActive(false);
	}
	
	void Start () {
		// Rest Y of the tab buttons, taken from the first button; the target Y starts equal to it.
		buttonStartY = buttons[0].localPosition.y;
		buttonTargetPosY = buttonStartY;
	}
	
	void OnEnable () {
		MenuManager._playerSet += Handle_playerSet;
		MenuManager._playerSelector += Handle_playerSelector;
	}

	private void Handle_playerSelector(bool isOpen)
	{
	}

	private void Handle_playerSet (bool isOpen)
	{
	}

	void OnDisable () {
		MenuManager._playerSet -= Handle_playerSet;
		MenuManager._playerSelector -= Handle_playerSelector;
	}
	
	private void SwitchPlayerSet(bool isOpen){
		if(isOpen){
			// Depth 2 puts this camera in front; depth -1 sends it behind.
			camera.depth = 2;
			playerInfos.SetActive(true);
		}else{
			camera.depth = -1;
			playerInfos.SetActive(false);
		}
	}
	
	public void CharacterButton (bool isTest)
	{
		// Leaving is refused while a tutorial step for the current guide level is unfinished, e.g.
		// at Level_02 until equipping is done.
		if(Manager.TargetLevel == GuideLevel.Level_02 && HelpManager.HasFinishedEquip == 0)
			return;
		if(Manager.TargetLevel == GuideLevel.Level_03 && !HelpManager.HasFinishedSkillStoneTip())
			return;
		if(Manager.TargetLevel == GuideLevel.Level_04 && HelpManager.HasFinishedLevelUp == 0)
			return;
		if(Manager.TargetLevel == GuideLevel.Level_05 && HelpManager.HasUnlockPlayer == 0)
			return;
		
		
	
		
		
		// Swap cameras: hide the player info view, then show player select and the main UI.
		UIController.Instance.closePlayerInfoCamera();
		UIController.Instance.showPlayerSelectCamera();
		UIController.Instance.showUICamera();
		AudioManager.OnAudioPlay("Button01",1f,1f,false);
		MenuManager.OnShowHub(isTest);
	}
	
	public void InfoButton(){
		// InfoButton, SkillButton and EquipButton are each blocked at three guide levels, so
		// Level_02 leaves only equipment, Level_03 only skills, Level_04 only info, and Level_05
		// none.
		if(Manager.TargetLevel == GuideLevel.Level_02 || Manager.TargetLevel == GuideLevel.Level_03 || Manager.TargetLevel == GuideLevel.Level_05)
			return;
		
		
		characterInfo.SetActive(true);
		characterSkill.SetActive(false);
		characterEquip.SetActive(false);	
		AudioManager.OnAudioPlay("BagOpen",1f,1.5f,false);	
		invertorySelect.SetActive(false);
		skillsSelect.SetActive(false);
		characterSelect.SetActive(true);
		// Only the info tab raises a MenuManager event; SkillButton notifies HelpManager instead.
		MenuManager.OnPlayerInfoButtonClick();
	}
	
	public void SkillButton(){
		if(Manager.TargetLevel == GuideLevel.Level_02 || Manager.TargetLevel == GuideLevel.Level_04 || Manager.TargetLevel == GuideLevel.Level_05)
			return;
		
		characterInfo.SetActive(false);
		characterSkill.SetActive(true);
		characterEquip.SetActive(false);	
		AudioManager.OnAudioPlay("BagOpen",1f,1.5f,false);	
		invertorySelect.SetActive(false);
		skillsSelect.SetActive(true);
		characterSelect.SetActive(false);
		HelpManager.OnPlayerSkillButtonClick();
	}
	
	public void EquipButton(){
		if(Manager.TargetLevel == GuideLevel.Level_03 || Manager.TargetLevel == GuideLevel.Level_04 || Manager.TargetLevel == GuideLevel.Level_05)
			return;
		
		
		characterInfo.SetActive(false);
		characterSkill.SetActive(false);
		characterEquip.SetActive(true);
		AudioManager.OnAudioPlay("BagOpen",1f,1.5f,false);
		invertorySelect.SetActive(true);
		skillsSelect.SetActive(false);
		characterSelect.SetActive(false);
	}
	
	private void SwitchItemButton(string name){
		foreach (Transform t in buttons)
			{
				// Matches by substring of the transform's string form, which includes the object
				// name, so a name contained in another button's name matches both.
				if(t.ToString().Contains(name)){
				t.localPosition = new Vector3(t.localPosition.x,buttonTargetPosY,t.localPosition.z);
				}else{
				t.localPosition = new Vector3(t.localPosition.x,buttonStartY,t.localPosition.z);
				}
			}
	}
}
