/*
 * Switches which currency displays are visible (coinsGroup, a separate coins object and
 * skillStones) in response to shop, upgrade and skill-upgrade events from MenuManager,
 * PotionManager and EquipShopManager. Handlers are added on enable and removed on disable with the
 * same methods, so events reach it only while the object is active. No state is stored: each
 * handler sets visibility directly, so the most recent event decides what shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsGroupSwitch : MonoBehaviour {

	public GameObject coinsGroup;
	public GameObject coins;
    public GameObject skillStones;

	void OnEnable() {
		MenuManager._showHub += Handle_playerSet;
		MenuManager._playerSet += Handle_playerSet;
		PotionManager._openPotionShop += Handle_openPotionShop;
		MenuManager._skillUpgrade += Handle_skillUpgrade;
		MenuManager._skillUpgradeFinished += Handle_skillUpgradeFinished;
		EquipShopManager._openEquipShop += Handle_openEquipShop;
		EquipShopManager._closeEquipShop += Handle_closeEquipShop;
		MenuManager._showUpgrade += Handle_showUpgrade;
		PotionManager._openPotionUpgrade += Handle_openPotionUpgrade;
	}

	/// <summary>
	/// Opening hides coinsGroup and shows coins; closing hides both. coinsGroup then returns
	/// through another event, such as closing the equip shop or the potion shop.
	/// </summary>
	void Handle_openPotionUpgrade (bool isOpen)
	{
		if(isOpen){
			coinsGroup.SetActive(!isOpen);
			coins.SetActive(isOpen);
		}else{
			coinsGroup.SetActive(isOpen);
			coins.SetActive(isOpen);
		}
	}

	/// <summary>
	/// Swaps coinsGroup for coins while the upgrade view is open, and back again when it closes.
	/// </summary>
	void Handle_showUpgrade (bool isOpen)
	{
		coinsGroup.SetActive(!isOpen);
		coins.SetActive(isOpen);
    }

	private void Handle_closeEquipShop ()
	{
		coinsGroup.SetActive(true);
		coins.SetActive(false);
	}

	private void Handle_openEquipShop (System.Collections.Generic.List<EquipSellInfo> equipList, string shopName)
	{
		coinsGroup.SetActive(false);
		coins.SetActive(true);
	}

	private void Handle_skillUpgradeFinished ()
	{
		coins.SetActive(true);
		skillStones.SetActive(false);
	}

	/// <summary>
	/// Skill stones take the place of coins during a skill upgrade, and the finished event reverses
	/// this; coinsGroup is left as it is.
	/// </summary>
	private void Handle_skillUpgrade (Characters _characters, SkillType _skillType)
	{
		coins.SetActive(false);
		skillStones.SetActive(true);
	}

	/// <summary>
	/// Only coinsGroup is affected: it is hidden while the potion shop is open.
	/// </summary>
	void Handle_openPotionShop (bool open)
	{
		coinsGroup.SetActive(!open);
	}

	void Handle_playerSet (bool isOpen)
	{

	}

	void OnDisable() {
		MenuManager._showHub -= Handle_playerSet;
		MenuManager._playerSet -= Handle_playerSet;
		PotionManager._openPotionShop -= Handle_openPotionShop;
		MenuManager._skillUpgrade -= Handle_skillUpgrade;
		MenuManager._skillUpgradeFinished -= Handle_skillUpgradeFinished;
		EquipShopManager._openEquipShop -= Handle_openEquipShop;
		EquipShopManager._closeEquipShop -= Handle_closeEquipShop;
		MenuManager._showUpgrade -= Handle_showUpgrade;
		PotionManager._openPotionUpgrade -= Handle_openPotionUpgrade;
	}
}
