/*
 * Keeps one inventory slot's background sprite and star sprite in step with the values saved in
 * TactilePlayerData under its GameObject name, and resets the icon and star tints to white. While
 * enabled, it listens to InvertroyManager's refresh, reset-button and reset-upgrade events, and it
 * stops listening on disable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InvertroySlotRefresh : MonoBehaviour
{
		private Image star;
		private Image slot;

		/// <summary>
		/// Caches the icon and star from the sibling InventroySlot; every later handler uses these
		/// two references.
		/// </summary>
		void Awake ()
		{
				InventroySlot invertroySlot = GetComponent<InventroySlot> ();
				star = invertroySlot.star;
				slot = invertroySlot.icon;
		}

		void Start ()
		{
				// The background changes only when a saved sprite name exists. The star is always
				// set from the key formed by the object name plus "Star".
				if (TactilePlayerData.HasKey (gameObject.name)) {
						SlashTools.SetSprite (GetComponent<Image> (), TactilePlayerData.GetString (gameObject.name));
				}

				SlashTools.SetSprite (star, TactilePlayerData.GetInt (gameObject.name + "Star").ToString ());
		}

		void OnEnable ()
		{
				if (TactilePlayerData.HasKey (gameObject.name)) {
						SlashTools.SetSprite (GetComponent<Image> (), TactilePlayerData.GetString (gameObject.name));
			}

			// Enabling clears any gray tint left from before.
			slot.color = Color.white;
			star.color = Color.white;

			SlashTools.SetSprite (star, TactilePlayerData.GetInt (gameObject.name + "Star").ToString ());

			InvertroyManager._refreshSlots += Handle_refreshSlots;
			InvertroyManager._showResetButton += Handle_showResetButton;
			InvertroyManager._resetUpgrade += Handle_resetUpgrade;
		}

		void Handle_resetUpgrade ()
		{
			slot.color = Color.white;
			star.color = Color.white;
		}

		void Handle_showResetButton ()
		{
		}

		/// <summary>
		/// Waits until the end of the frame, then grays both images.
		/// </summary>
		IEnumerator SetSlotColor ()
		{
				yield return new WaitForEndOfFrame ();
				slot.color = Color.gray;
				star.color = Color.gray;
		}

		void Handle_refreshSlots ()
		{
				if (TactilePlayerData.HasKey (gameObject.name)) {
						SlashTools.SetSprite (GetComponent<Image> (), TactilePlayerData.GetString (gameObject.name));
				}


				SlashTools.SetSprite (star, TactilePlayerData.GetInt (gameObject.name + "Star").ToString ());
				slot.color = Color.white;
				star.color = Color.white;
		}

		/// <summary>
		/// Removes exactly the handlers added in OnEnable, so the static events keep no disabled
		/// slots.
		/// </summary>
		void OnDisable ()
		{
				InvertroyManager._refreshSlots -= Handle_refreshSlots;
				InvertroyManager._showResetButton -= Handle_showResetButton;
				InvertroyManager._resetUpgrade -= Handle_resetUpgrade;
		}
}
