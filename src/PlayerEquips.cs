/*
    玩家装备系统
	玩家装备系统
*/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Applies a character's worn equipment to its Spine skeleton and to its stats. ReCreateEquips
/// rebuilds every slot, while upEquip rebuilds one slot.
/// </summary>
public class PlayerEquips : MonoBehaviour
{


		private Players player;
		private CharacterLocalization localization;

		/// <summary>
		/// Lets the first OnEnable skip RefreshPropertys, because Start runs ReCreateEquips, which
		/// refreshes anyway; later enables recompute the stats.
		/// </summary>
		bool isStart;

		// 外部获取的武器数据
		public Equips hat;
		public Equips body;
		public Equips weapon;
		public Equips shield;
		public Equips ring;

		void Awake ()
		{
				player = GetComponent<Players> ();
				localization = GetComponent<CharacterLocalization> ();

				isStart = true;
		}

		// Use this for initialization
		void Start ()
		{

				ReCreateEquips ();
		}

		void OnEnable ()
		{
				if (!isStart) {
						RefreshPropertys ();
				}
				isStart = false;

				MenuManager._playerSet += Handle_playerSet;
		}

		/// <summary>
		/// Rebuilds the equipment whenever the player menu opens.
		/// </summary>
		void Handle_playerSet (bool isOpen)
		{
				if (isOpen) {
						ReCreateEquips ();
				}
		}

		void Handle_playerSelector (bool isOpen)
		{
				if (isOpen) {
						ReCreateEquips ();
				}
		}

		void OnDisable ()
		{
				MenuManager._playerSet -= Handle_playerSet;
		}

		IEnumerator CreateEquips ()
		{
				yield return new WaitForEndOfFrame ();
				ReCreateEquips ();
		}

		/// <summary>
		/// Adds the properties of each worn equip, across all equipment types, into a fresh
		/// ExtraProperty and assigns it. In Infinity levels, HP and SP are also reset through
		/// setInfinityHpAndSp.
		/// </summary>
		private void RefreshPropertys ()
		{

				ExtraProperty extraProperty = new ExtraProperty ();
				EquipType[] types = PlayerEquipData.getEquipTypes ();

				foreach (EquipType equipType in types) {
						MyEquip equip = DataRead.getInstance ().getPlayerEquipManager ().getMyEquipByEquipType (player.character, equipType);
						if (equip != null) {
								extraProperty.add (equip.getProperty ());
						}
				}

				player.player.SetExtraProperty (extraProperty);
				if (Manager.levelInfo.levelType == LevelInfos.LevelType.Infinity) {
						player.setInfinityHpAndSp ();
				}
		}

		private void ReCreateEquips ()
		{
				// Locked characters keep their current look.
				if (!player.player.IsUnlock ()) {
						return;
				}

				EquipType[] types = PlayerEquipData.getEquipTypes ();
				foreach (EquipType equipType in types) {
						// Passing false skips the per-slot stat refresh, so stats and menu events
						// run only once after the loop.
						upEquip (equipType, false);
				}

				RefreshPropertys ();

				MenuManager.OnPlayerSwitch (player, localization);
				MenuManager.OnRefreshData (player);
		}

		/// <summary>
		/// Ring changes no visuals and only raises the menu event. For other types, the name
		/// defaults to the slot name, or "Body" for body, and a worn equip replaces it with its
		/// SpineName. Body swaps the whole skin; the others set the attachment in the slot named
		/// slotName.
		/// </summary>
		public void upEquip (EquipType equipType, bool isRefreshPropertys = true)
		{
				string slotName = PlayerEquipManager.getEquipSlotName (equipType);

				if (equipType != EquipType.Ring) {
						MyEquip playerEquip = DataRead.getInstance ().getPlayerEquipManager ().getMyEquipByEquipType (player.character, equipType);


						string spineName = slotName;
						if (equipType == EquipType.Body) {
								spineName = EquipType.Body.ToString ();
						}

						if (playerEquip != null) {
								Equips node = playerEquip.getEquipData ().getEquipCube ().GetComponent<Equips> ();
								spineName = node.SpineName;
						}

						if (equipType != EquipType.Body) {
								player.ani.skeleton.SetAttachment (slotName, spineName);
						} else {
								player.ani.skeleton.SetSkin (spineName);
						}
				}

				MenuManager.OnPlayerUpdateEquip (player, slotName);

				// A standalone call, with the default true, also recomputes the stats and notifies
				// the menus.
				if (isRefreshPropertys) {
						RefreshPropertys ();

						MenuManager.OnPlayerSwitch (player, localization);
						MenuManager.OnRefreshData (player);
				}
		}

		void Update ()
		{
				// Pressing T rebuilds all the equipment.
				if (Input.GetKeyDown ("t")) {

						ReCreateEquips ();
				}

		}
}
