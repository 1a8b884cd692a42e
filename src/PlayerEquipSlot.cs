/*
 * A UI slot for one worn equipment type of the character being shown. The pointer callbacks Donw,
 * Drog, Enter, Exit and Up pass the drag to InvertroyManager, move the ItemTip and play pick-up
 * and put-down sounds; below the Extra_Module guide level, Donw, Drog and Up do nothing. The icon
 * is renamed to the worn-slot index so InvertroyManager can parse it. Menu events redraw the icon
 * and level stars when the player switches or an equip changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerEquipSlot : MonoBehaviour
{
		public Equips myEquip;
		Players myPlayer;

		public ItemTip itemTip;

		bool isPickUp;

		public EquipType equipType;
		public Image star;
		public string starKey;
		public UnityEngine.UI.Image icon;

		/// <summary>
		/// Caches the GameObject name, hiding the inherited name property; Handle_playerUpdateEquip
		/// compares it with slotName.
		/// </summary>
		private string name;
		private int index;

		void Awake ()
		{

				name = gameObject.name;
				index = BackpackManager.getPlayerWearEquipIndex (equipType);
				// InvertroyManager parses this name as the slot index.
				icon.name = index.ToString ();
		}

		void OnEnable ()
		{
				//	set strengthen star
				if (equipType == EquipType.Strengthen) {
						// The strengthen slot is visible only past the Level_05 guide level.
						if (Manager.TargetLevel > GuideLevel.Level_05) {
								transform.localScale = Vector3.one;
						} else {
								transform.localScale = Vector3.zero;
						}
				}

				MenuManager._playerSwitch += Handle_playerSwitch;
				MenuManager._playerUpdateEquip += Handle_playerUpdateEquip;
				InvertroyManager._finished += Handle_finished;
		}

		/// <summary>
		/// Runs after every drag. For the strengthen slot, it also needs the player set by the last
		/// Handle_playerSwitch to be unlocked.
		/// </summary>
		void Handle_finished ()
		{
				icon.color = Color.white;

				// up starting
				if (equipType == EquipType.Strengthen) {
						if (Manager.TargetLevel > GuideLevel.Level_05 && myPlayer.player.IsUnlock ()) {
								transform.localScale = Vector3.one;
						} else {
								transform.localScale = Vector3.zero;
						}
				}
		}

		void Handle_playerUpdateEquip (Players player, string slotName)
		{
				// Only the slot whose GameObject name equals slotName redraws.
				if (name != slotName) {
						return;
				}
				upSlot (player);
		}

		void Handle_playerSwitch (Players player, CharacterLocalization localization)
		{
				myPlayer = player;
				upSlot (player);
		}

		/// <summary>
		/// Strengthen slots are left alone. For the others, the star resets to "0". A worn equip
		/// shows its icon, and the star shows "+(level-1)" when the level is above 1, so level 3
		/// shows "+2". Otherwise the empty-slot sprite is shown, and the slot is hidden for a
		/// locked player.
		/// </summary>
		private void upSlot (Players player)
		{
				if (equipType != EquipType.Strengthen) {
						SlashTools.SetSprite (star, "0");
						MyEquip playerEquip = DataRead.getInstance ().getPlayerEquipManager ().getMyEquipByEquipType (player.character, equipType);
						if (playerEquip != null) {
								icon.sprite = playerEquip.getEquipData ().getEquipIconSprite ();
								if (playerEquip.level > 1) {
										SlashTools.SetSprite (star, "+" + (playerEquip.level - 1));
								}
						} else {
								SlashTools.SetSprite (icon, PlayerEquipManager.getEquipSlotName (equipType));
								if (!player.player.IsUnlock ()) {
										transform.localScale = Vector3.zero;
								}
						}
				}
		}

		void OnDisable ()
		{
				MenuManager._playerSwitch -= Handle_playerSwitch;
				MenuManager._playerUpdateEquip -= Handle_playerUpdateEquip;
				InvertroyManager._finished -= Handle_finished;
		}

		public void Donw ()
		{
				if (Manager.TargetLevel < GuideLevel.Extra_Module) {
						return;
				}

				// A drag starts only when the icon's sprite name differs from the GameObject name;
				// the icon is grayed to show it is picked up.
				if (icon.sprite.name != name) {
						InvertroyManager.SetSelectSlot (icon);
						icon.color = Color.grey;
				}
		}

		public void Up ()
		{
				if (Manager.TargetLevel < GuideLevel.Extra_Module) {
						return;
				}

				// moveItemOver has to run before ClearSelectSlot, because clearing drops the
				// selection and target the move reads.
				InvertroyManager.moveItemOver ();
				itemTip.Stop ();

				icon.color = Color.white;

				InvertroyManager.ClearSelectSlot ();

				// The put-down sound plays only if Drog played the pick-up sound during this drag.
				if (isPickUp) {
						AudioManager.OnAudioPlay ("PickDown", 0.7f, 1.2f, false, 0f);
						isPickUp = false;
				}
		}

		public void Drog ()
		{
				if (Manager.TargetLevel < GuideLevel.Extra_Module) {
						return;
				}

				// The preview follows the pointer only when the slot holds an equip rather than
				// the placeholder. isPickUp keeps the pick-up sound to once per drag.
				if (icon.sprite.name != PlayerEquipManager.getEquipSlotName (equipType)) {
						itemTip.Play (icon.sprite);
						if (!isPickUp) {
								AudioManager.OnAudioPlay ("PickUp", 0.7f, 0.8f, false, 0f);
								isPickUp = true;
						}
				}

				InvertroyManager.OnCloseItemInfo ();
		}

		public void Enter ()
		{
				InvertroyManager.SetTargetSlot (icon);
		}

		public void Exit ()
		{
				InvertroyManager.ClearTargetSlot ();
		}

		public void SaveStar ()
		{
				// The star sprite name must parse as an int ("+2" gives 2). The key joins the
				// character, the slot name and "Star".
				TactilePlayerData.SetInt (myPlayer.character.ToString () + name + "Star", int.Parse (star.sprite.name));
		}

		public int GetStar ()
		{
				return TactilePlayerData.GetInt (myPlayer.character.ToString () + name + "Star");
		}

}
