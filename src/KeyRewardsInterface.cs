/*
 * Opens and closes the key reward panel when KeyRewardsManager raises its event. It toggles the
 * group and fades the background to 0.75 or to 0. The subscription exists only while this
 * component is enabled, so it must stay enabled while group is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyRewardsInterface : MonoBehaviour {
	
	public GameObject group;//奖励组
	public Image backGround;//背景面板

	void OnEnable () {
		KeyRewardsManager._keyRewardInterface += Handle_keyRewardInterface;
	}

	void Handle_keyRewardInterface (bool isOpen)
	{
		group.SetActive (isOpen);
		if (isOpen) {
			StartCoroutine(SlashTools.BackGroundSwitch(backGround,0.75f));
		} else {
			StartCoroutine(SlashTools.BackGroundSwitch(backGround,0));
		}
	}

	void OnDisable(){
		KeyRewardsManager._keyRewardInterface -= Handle_keyRewardInterface;
	}


	/// <summary>
	/// 关闭按钮.
	/// </summary>
	public void CloseButton(){
		// Closing goes through the manager's event, so every listener sees the panel close.
		KeyRewardsManager.OnKeyRewardInterface (false);
		AudioManager.OnAudioPlay("Button01",1f,1f,false,0f);
	}
}
