/*
 * Hides the newbie package button and this object's background image once the package is owned,
 * checked in Awake and again on each purchase event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageGroup : MonoBehaviour {
	private Image thisImage;
	public GameObject newbiePackage;
	
	void Awake () {
		thisImage = GetComponent<Image>();
		
		//判断是否买过新手礼包
		if(PlayerData.HasNewBiePackage()){
			newbiePackage.SetActive(false);
			thisImage.enabled = false;
		}
	}
	
	void OnEnable () {
		MenuManager._purchaseNewBiePackage += Handle_purchaseNewBiePackage;
	}
	
	private void Handle_purchaseNewBiePackage ()
	{
		newbiePackage.SetActive(false);
		thisImage.enabled = false;
	}
	
	void OnDisable () {
		MenuManager._purchaseNewBiePackage -= Handle_purchaseNewBiePackage;
	}
}
