/*
 * Shows one reward tier that unlocks once PlayerData.PurchaseKeys reaches targetKeys. It draws a
 * progress bar and pays the reward when claimed. The claimed state is stored in TactilePlayerData
 * under the GameObject's name with value 1, so every tier object needs a distinct name.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyRewards : MonoBehaviour {
	public enum rewardType {
		coins,
		skillStones,
		keys,
		equips
	}
	
	public rewardType _rewardType;//奖励类型
	public int targetKeys;//达成条件需要的钻石ocd 
	public int rewardCount;//奖励的数量
	public GameObject[] rewardEquips ;//奖励的装备
	public GameObject claimButton;//领取奖励按钮
	public Image slider;//进度条
	public Text sliderText;//进度文本

	void OnEnable(){
		InfoRefresh ();
    }

	/// <summary>
	/// 信息更新.
	/// </summary>
	void InfoRefresh(){
		// A claimed tier hides its button. Otherwise the button is grayed out and its Button is
		// disabled until enough keys are bought.
		if (TactilePlayerData.GetInt (gameObject.name) == 1) {
						claimButton.SetActive (false);
		} else {
			if (PlayerData.PurchaseKeys () < targetKeys) {
				claimButton.GetComponent<Image> ().color = Color.gray;
				claimButton.GetComponent<Button> ().enabled = false;
				Text _text = claimButton.GetComponentInChildren<Text> ();
				_text.color = Color.gray;
			} else {
				claimButton.GetComponent<Image> ().color = Color.white;
				claimButton.GetComponent<Button> ().enabled = true;
				Text _text = claimButton.GetComponentInChildren<Text> ();
				_text.color = Color.white;
			}
		}
			int count = PlayerData.PurchaseKeys ();
			// Progress is capped at the target. With 7 keys and a target of 5, the bar is full and
			// the text reads 5/5.
			if (count >= targetKeys) {
				count = targetKeys;
			}
			slider.fillAmount = (float)count / targetKeys;
			sliderText.text = count.ToString () + "/" + targetKeys.ToString ();
	}

	/// <summary>
	/// 领取奖励方法.
	/// </summary>
    public void ClaimButton()
    {

        // Skill upgrades are paid in coins, so skillStones pays out coins. keys pays out diamonds.
        switch (_rewardType)
        {
            case rewardType.skillStones:
            case rewardType.coins:
                PlayerData.SaveCoins(rewardCount, 0, GoldCost.UNKNOWN, null);
                break;
            case rewardType.equips:
                if (rewardEquips.Length > 0)
                {
                    foreach (GameObject item in rewardEquips)
                    {
                        // Each listed prefab adds one item, keyed by the prefab's name.
                        InvertroyManager.AddItem(item.name, 1);
                    }
                }
                break;
            case rewardType.keys:
                PlayerData.SaveDiamonds(rewardCount, 0, DiamondCost.UNKNOWN, null);
                break;
        }
        // The tier is marked claimed before the refresh so that InfoRefresh hides the button.
        TactilePlayerData.SetInt(gameObject.name, 1);
        InfoRefresh();
    }
}
