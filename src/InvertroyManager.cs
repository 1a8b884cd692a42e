/*
 * Coordinates drag-and-drop of equipment between inventory slots through static state and static
 * events. Slot components call SetSelectSlot when a drag starts, SetTargetSlot and ClearTargetSlot
 * as the pointer enters and leaves slots, then moveItemOver and ClearSelectSlot on release.
 * moveItemOver parses both slot indices from the Image names and, depending on operType, moves
 * equipment between the backpack, the worn slots, the strengthen slot and the upgrade slots
 * through DataRead's managers. It then redraws creator's slots and the matching player model.
 * character, operType and creator need to be set before a drag, since the drag methods read them
 * without setting them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class InvertroyManager : MonoBehaviour
{
		#region Delegate

		/// <summary>
		/// Each event below has a matching On... method that raises it only when it has
		/// subscribers, so raising with no listeners does nothing.
		/// </summary>
		public delegate void SelectHandler ();

		public static event SelectHandler _select;

		public delegate void FinishedHandler ();

		public static event FinishedHandler _finished;

		/// <summary>
		/// Receives the slot's world position, the equip to describe and the position of the slot's
		/// parent camera.
		/// </summary>
		public delegate void ShowItemInfo (Vector3 pos, MyEquip equip, Vector3 _cameraPos);

		public static event ShowItemInfo _showItemInfo;

		public delegate void CloseItemInfo ();

		public static event CloseItemInfo _closeItemInfo;

		public delegate void RefreshSlotsHandler ();

		public static event RefreshSlotsHandler _refreshSlots;

		/// <summary>
		/// The price argument is passed through unchanged by OnCanUpgrade.
		/// </summary>
		public delegate void CanUpgradeHandler (int price);

		public static event CanUpgradeHandler _canUpgrade;

		public delegate void ResetUpgradeHandler ();

		public static event ResetUpgradeHandler _resetUpgrade;

		public delegate void ShowResetButton ();

		public static event ShowResetButton _showResetButton;

		#endregion

		/// <summary>
		/// moveItemOver asks isEnter() to decide whether a drop with no target should go to the
		/// first slot of creator.
		/// </summary>
		public static EnterExitWork enterExitWork;

		/// <summary>
		/// The Image being dragged; its GameObject name must be an integer slot index, because
		/// SetSelectSlot and moveItemOver parse it with Convert.ToInt32.
		/// </summary>
		public static Image selectSlot;

		/// <summary>
		/// Only recorded while selectSlot is set, and reset to null by OnFinished at the end of
		/// each drag.
		/// </summary>
		public static Image targetSlot;

		/// <summary>
		/// Used for worn-equipment lookups, canEquip, and matching the player GameObject by name.
		/// </summary>
		private static Characters character;

		/// <summary>
		/// Chooses which moves moveItemOver allows: the case-and-package rules or the upgrade
		/// rules.
		/// </summary>
		public static OperType operType;

		/// <summary>
		/// AddItem skips its slot refresh when this is null; the moveItemOver branches call it
		/// directly.
		/// </summary>
		public static InventroyCreator creator = null;

		public static void SetCharacter (Characters _character)
		{
				character = _character;
		}

		/// <summary>
		/// Records the slot, raises _select, then looks for an equip to show. A backpack index
		/// reads the InventroySlot's back item. A worn index reads the character's equipment, but
		/// only in case-and-package mode. An upgrade-slot index reads the stored equip id, but only
		/// in upgrade mode. No info is shown when none of these finds an equip.
		/// </summary>
		public static void SetSelectSlot (Image slot)
		{
				selectSlot = slot;

				OnSelect ();

				// Convert.ToInt32 throws a FormatException if the slot name is not numeric.
				int index = Convert.ToInt32 (slot.name);

				MyEquip equip = null;

				if (BackpackManager.isInBackpack (index)) {
						InventroySlot invertroySlot = slot.GetComponentInParent<InventroySlot> ();
						// Only an equipment entry with a positive count is shown; other item types
						// or empty cells show nothing.
						if (invertroySlot.back.itemType == ItemType.Equip && invertroySlot.back.count > 0) {
								equip = invertroySlot.back.myEquip;
						}
				} else if (operType == OperType.OperType_CaseAndPackage && BackpackManager.isPlayerWearEquipIndex (index)) {
						equip = DataRead.getInstance ().getPlayerEquipManager ().getMyEquipByIndex (character, index);
				} else if (operType == OperType.upgrade && DataRead.getInstance ().getUpEquipDataManager ().isUpSoltsIndex (index)) {

						string equipId = DataRead.getInstance ().getUpEquipDataManager ().getUpSoltsValueByIndex (index);
						equip = DataRead.getInstance ().getEquipDataManager ().getMyEquip (equipId);
				}


				if (equip != null) {
						// The slot needs a Camera among its parents, because that camera's
						// position is passed along for placing the info panel.
						OnShowItemInfo (selectSlot.transform.position, equip, slot.GetComponentInParent<Camera> ().transform.position);
				}
		}

		/// <summary>
		/// Ignored unless a drag is in progress, so hovering without a selection never sets a
		/// target.
		/// </summary>
		public static void SetTargetSlot (Image slot)
		{
				if (selectSlot != null) {
						targetSlot = slot;
				}
		}

		public static void ClearTargetSlot ()
		{
				if (selectSlot) {
						targetSlot = null;
				}

		}

		/// <summary>
		/// OnFinished also closes the item info and resets targetSlot, so the next drag starts
		/// clean.
		/// </summary>
		public static void ClearSelectSlot ()
		{
				selectSlot = null;
				OnFinished ();
		}

		/// <summary>
		/// Adds equipment by model name. For a Strengthen item, count is added to the first
		/// backpack entry that already holds its data id; if there is none, one new equip is
		/// created for the whole count, but only when an empty cell exists. Any other type creates
		/// one equip per unit, each in its own cell and passing -1 instead of the data id. When
		/// cells run out, the rest is dropped: count 3 with 2 empty cells adds 2 equips.
		/// </summary>
		public static void AddItem (string name, int count = 1)
		{
				EquipData data = DataRead.getInstance ().getEquipDataManager ().getEquipDataByModel (name);

				if (data.equipType == EquipType.Strengthen) {
						List<string> list = DataRead.getInstance ().getBackpackManager ().getPropListById (ItemType.Equip, data.id);
						if (list.Count > 0) {
								string key = list [0];
								DataRead.getInstance ().getBackpackManager ().putIn (key, data.id, count, ItemType.Equip);
						} else if (DataRead.getInstance ().getBackpackManager ().hasEmpty ()) {
								MyEquip newEquip = DataRead.getInstance ().getEquipDataManager ().creatNewEquip (name);
								DataRead.getInstance ().getBackpackManager ().putIn (newEquip.Id, data.id, count, ItemType.Equip);
						}
				} else {
						//创建新装备
						while (count > 0) {
								if (DataRead.getInstance ().getBackpackManager ().hasEmpty ()) {
										MyEquip newEquip = DataRead.getInstance ().getEquipDataManager ().creatNewEquip (name);
										DataRead.getInstance ().getBackpackManager ().putIn (newEquip.Id, -1, 1, ItemType.Equip);
										count--;
								} else {
										break;
								}
						}
				}

				// The visible slots are redrawn only when a creator has been assigned.
				if (creator != null) {
						creator.allSlotsRefrash ();
				}
		}

		/// <summary>
		/// The branches are checked in order. A successful unequip, a successful equip, or setting
		/// a strengthen target returns at once. A failed check falls through to the later blocks.
		/// </summary>
		public static void moveItemOver ()
		{
				// When there is no target but enterExitWork reports the pointer inside, the drop
				// defaults to the star image of creator's first slot.
				if (selectSlot != null && targetSlot == null
						&& enterExitWork.isEnter ()) {
						targetSlot = creator.slots [0].star;
				}

				if (selectSlot != null && targetSlot != null) {
						int selectIndex = Convert.ToInt32 (selectSlot.name);
						int targetIndex = Convert.ToInt32 (targetSlot.name);

						// Unequip: from a worn slot onto a backpack slot, and only if the
						// character wears something there. The equip goes back into the backpack
						// and the model is updated for that slot's type.
						if (operType == OperType.OperType_CaseAndPackage && BackpackManager.isPlayerWearEquipIndex (selectIndex)
								&& BackpackManager.isInBackpack (targetIndex)
								&& DataRead.getInstance ().getPlayerEquipManager ().HasEquip (character, selectIndex)) {
								// 卸下
								string equipId = DataRead.getInstance ().getPlayerEquipManager ().takeOutEquip (character, selectIndex);
								DataRead.getInstance ().getBackpackManager ().putIn (equipId, -1, 1, ItemType.Equip);
								changePlayerEquip (selectIndex);
								creator.allSlotsRefrash ();
								return;
						} else if (operType == OperType.OperType_CaseAndPackage && BackpackManager.isPlayerWearEquipIndex (targetIndex)
								&& BackpackManager.isInBackpack (selectIndex)) {
								// 装备
								InventroySlot invertroySlot = selectSlot.gameObject.GetComponentInParent<InventroySlot> ();
								// Equip: from a backpack slot onto a worn slot. The character must
								// appear in the equip's classType, and the slot type must match,
								// except that the Assassin may put a Skin equip into the Shield
								// slot.
								if (invertroySlot.back.itemType == ItemType.Equip && invertroySlot.back.count > 0) {
										MyEquip myEquip = invertroySlot.back.myEquip;
										Equips equips = myEquip.getEquipData ().getEquipCube ().GetComponent<Equips> ();
										if (canEquip (equips)) {
												EquipType type = BackpackManager.getPlayerWearEquipTypeByIndex (targetIndex);
												if (equips.equipType == type || (character == Characters.Assassin && type == EquipType.Shield && equips.equipType == EquipType.Skin)) {
														// The item leaves the backpack before putInEquip.
														// putInEquip returns the previous equip id or
														// emptyGridName, and any previous equip goes back to
														// the backpack, so a swap keeps both items.
														DataRead.getInstance ().getBackpackManager ().takeOut (myEquip.Id, 1); // 从背包中取出

														// if had equip take out first
														string oldEquipId = DataRead.getInstance ().getPlayerEquipManager ().putInEquip (character, myEquip.Id, type);
														if (oldEquipId != MySettings.emptyGridName) {
																DataRead.getInstance ().getBackpackManager ().putIn (oldEquipId, -1, 1, ItemType.Equip); //放回背包
														}

														changePlayerEquip (targetIndex);
														creator.allSlotsRefrash ();
														// Only the first successful equip shows the help
														// tip; setting HasFinishedEquip to 1 stops it from
														// showing again.
														if (HelpManager.HasFinishedEquip == 0) {
																HelpManager.OnFinishedEquipTip ();
																HelpManager.HasFinishedEquip = 1;
														}

														return;
												}
										}
								}
						}

						//强化卸下强化中装备
						if (operType == OperType.OperType_CaseAndPackage && targetIndex == BackpackManager.getStrengthenEquipIndex ()) {
								// Dropping onto the strengthen slot: a worn equip leaves the
								// character, and a non-Strengthen backpack equip leaves the
								// backpack. Either one becomes needUpEquipId, together with the
								// index it came from.
								if (BackpackManager.isPlayerWearEquipIndex (selectIndex)
										&& DataRead.getInstance ().getPlayerEquipManager ().HasEquip (character, selectIndex)) {
										string equipId = DataRead.getInstance ().getPlayerEquipManager ().takeOutEquip (character, selectIndex);
										DataRead.getInstance ().getUpEquipDataManager ().setNeedUpEquipId (equipId, selectIndex);
								} else if (BackpackManager.isInBackpack (selectIndex)) {
										InventroySlot invertroySlot = selectSlot.gameObject.GetComponentInParent<InventroySlot> ();
										if (invertroySlot.back.itemType == ItemType.Equip && invertroySlot.back.count > 0
												&& invertroySlot.back.myEquip.getEquipData ().equipType != EquipType.Strengthen) { // 强化装备不能放到强化栏
												DataRead.getInstance ().getBackpackManager ().takeOut (invertroySlot.back.key, 1);
												DataRead.getInstance ().getUpEquipDataManager ().setNeedUpEquipId (invertroySlot.back.key, selectIndex);
										}
								}
								// Whenever needUpEquipId is not empty after this step,
								// Settings.UpEquipButton is invoked 0.1 s later and the drop ends
								// here.
								if (DataRead.getInstance ().getUpEquipDataManager ().needUpEquipId != MySettings.emptyGridName) {
										UnityEngine.Object.FindObjectOfType<Settings> ().Invoke ("UpEquipButton", 0.1f);
										return;
								}
						}

						// upgrade
						if (operType == OperType.upgrade) {
								// Upgrade mode, backpack to upgrade slot: the equip takes the
								// slot, and any previous occupant goes back to the backpack.
								if (BackpackManager.isInBackpack (selectIndex) && DataRead.getInstance ().getUpEquipDataManager ().isUpSoltsIndex (targetIndex)) {
										InventroySlot invertroySlot = selectSlot.gameObject.GetComponentInParent<InventroySlot> ();
										if (invertroySlot.back.itemType == ItemType.Equip && invertroySlot.back.count > 0) {
												DataRead.getInstance ().getBackpackManager ().takeOut (invertroySlot.back.key, 1);

												// targetIndex is the UI slot index; getSoltIndex
												// converts it to the position used by
												// getUpSoltsValue and setUpSoltsValue.
												int upSlotIndex = DataRead.getInstance ().getUpEquipDataManager ().getSoltIndex (targetIndex);
												string oldEquipId = DataRead.getInstance ().getUpEquipDataManager ().getUpSoltsValue (upSlotIndex);
												DataRead.getInstance ().getUpEquipDataManager ().setUpSoltsValue (upSlotIndex, invertroySlot.back.key);
												if (oldEquipId != MySettings.emptyGridName) {
														DataRead.getInstance ().getBackpackManager ().putIn (oldEquipId, -1, 1, ItemType.Equip);
												}

												UnityEngine.Object.FindObjectOfType<UpEquip> ().upSolt ();
												targetSlot.GetComponentInParent<UpgradeSlot> ().upSlot ();
												creator.allSlotsRefrash ();
										}
								} else if (BackpackManager.isInBackpack (targetIndex) && DataRead.getInstance ().getUpEquipDataManager ().isUpSoltsIndex (selectIndex)) {
										// pull out
										int upSlotIndex = DataRead.getInstance ().getUpEquipDataManager ().getSoltIndex (selectIndex);
										// Pulling out: the upgrade slot is emptied first, then its
										// former equip, if any, goes back to the backpack. Both
										// the UpEquip panel and the UpgradeSlot are redrawn.
										string oldEquipId = DataRead.getInstance ().getUpEquipDataManager ().getUpSoltsValue (upSlotIndex);
										DataRead.getInstance ().getUpEquipDataManager ().setUpSoltsValue (upSlotIndex, MySettings.emptyGridName);
										if (oldEquipId != MySettings.emptyGridName) {
												DataRead.getInstance ().getBackpackManager ().putIn (oldEquipId, -1, 1, ItemType.Equip);
										}
										UnityEngine.Object.FindObjectOfType<UpEquip> ().upSolt ();
										selectSlot.GetComponentInParent<UpgradeSlot> ().upSlot ();
										creator.allSlotsRefrash ();
								} else if (BackpackManager.isInBackpack (selectIndex) && targetIndex == 999) {
										// 务必放到目标装备槽内
										InventroySlot invertroySlot = selectSlot.gameObject.GetComponentInParent<InventroySlot> ();
										// A drop onto the slot named 999 accepts only a
										// non-Strengthen backpack equip, which becomes
										// needUpEquipId.
										if (invertroySlot.back.itemType == ItemType.Equip && invertroySlot.back.count > 0
												&& invertroySlot.back.myEquip.getEquipData ().equipType != EquipType.Strengthen) { // 强化装备不能放到强化栏
												// Taken out of the backpack, with its cell as the origin.
												DataRead.getInstance ().getBackpackManager ().takeOut (invertroySlot.back.key, 1);
												DataRead.getInstance ().getUpEquipDataManager ().setNeedUpEquipId (invertroySlot.back.key, selectIndex);
												UnityEngine.Object.FindObjectOfType<UpEquip> ().upSolt ();
												creator.allSlotsRefrash ();
										}
								}
						}
				}
		}

		/// <summary>
		/// Finds the Player-tagged objects whose name equals the character enum's name, and calls
		/// PlayerEquips.upEquip on each so the model and stats follow the change.
		/// </summary>
		private static void changePlayerEquip (EquipType equipType)
		{

				GameObject[] playerList = GameObject.FindGameObjectsWithTag ("Player");
				foreach (GameObject item in playerList) {
						if (item.name == character.ToString ()) {
								item.GetComponent<PlayerEquips> ().upEquip (equipType);
						}
				}
		}

		/// <summary>
		/// Matches the player the same way, recalculates its data, and passes the Players component
		/// to MenuManager.
		/// </summary>
		private static void RefreshData ()
		{
				GameObject[] playerList = GameObject.FindGameObjectsWithTag ("Player");
				foreach (GameObject item in playerList) {
						if (item.name == character.ToString ()) {
								Players players = item.GetComponent<Players> ();
								players.player.RefreshData ();
								MenuManager.OnRefreshData (players);
						}
				}
		}

		/// <summary>
		/// Maps a worn-slot index to its EquipType before redrawing.
		/// </summary>
		private static void changePlayerEquip (int equipIndex)
		{
				EquipType equipType = BackpackManager.getPlayerWearEquipTypeByIndex (equipIndex);

				changePlayerEquip (equipType);
		}

		/// <summary>
		/// Writes the equip straight into the character's worn set without touching the backpack.
		/// Returns false when no character is set.
		/// </summary>
		public static bool characterPutInEquip (string equipId, EquipType equipType)
		{
				if (character != Characters.None) {
						DataRead.getInstance ().getPlayerEquipManager ().putInEquip (character, equipId, equipType);
						return true;
				}
				return false;
		}

		/// <summary>
		/// True only if character appears in the equip's classType list; an empty list lets no
		/// character equip it.
		/// </summary>
		public static bool canEquip (Equips item)
		{
				for (int i = 0; i < item.classType.Count; i++) {
						if (item.classType [i] == character) {
								return true;
						}
				}

				return false;
		}
		#region event handles

		public static void OnSelect ()
		{
				if (_select != null) {
						_select ();
				}
		}

		/// <summary>
		/// Besides raising _finished, this closes the info panel and clears targetSlot, so a new
		/// drag never reuses an old target.
		/// </summary>
		public static void OnFinished ()
		{
				if (_finished != null) {
						_finished ();
				}
				OnCloseItemInfo ();

				targetSlot = null;
		}

		public static void OnShowItemInfo (Vector3 pos, MyEquip equip, Vector3 _cameraPos)
		{
				if (_showItemInfo != null) {
						_showItemInfo (pos, equip, _cameraPos);
				}
		}

		/// <summary>
		/// Overload for a template Equips: it builds a MyEquip from the model through
		/// getTestMyEquip, so the same info panel can show it.
		/// </summary>
		public static void OnShowItemInfo (Vector3 pos, Equips equip, Vector3 _cameraPos)
		{
				OnShowItemInfo (pos, MyEquip.getTestMyEquip (equip.model), _cameraPos);

		}

		public static void OnCloseItemInfo ()
		{
				if (_closeItemInfo != null) {
						_closeItemInfo ();
				}
		}

		public static void OnRefreshSlots ()
		{
				if (_refreshSlots != null) {
						_refreshSlots ();
				}
		}

		public static void OnCanUpgrade (int price)
		{
				if (_canUpgrade != null) {
						_canUpgrade (price);
				}
		}

		public static void OnResetUpgrade ()
		{
				if (_resetUpgrade != null) {
						_resetUpgrade ();
				}
		}

		public static void OnShowResetButton ()
		{
				if (_showResetButton != null) {
						_showResetButton ();
				}
		}
		#endregion
}
