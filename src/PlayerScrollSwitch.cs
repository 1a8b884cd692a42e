/*
 * Follows the character scroll. When scrolling ends it finds the player whose object name matches
 * the scrolled item, broadcasts the switch, sets that character for equipment and shows the lock
 * text if the player is locked.
 */
using UnityEngine;

public class PlayerScrollSwitch : MonoBehaviour {
		public Players[] players;
		public ScrollInfos thisInfos = new ScrollInfos();
		public GameObject lockText;

		void Awake () {

		}

		void OnEnable () {
				ScrollViewManager._scrollFinished += Handle_scrollFinished;
				ScrollViewManager._scrollStart += Handle_scrollStart;
		}

		private void Handle_playerSet(bool isOpen)
		{
				if(thisInfos.name != string.Empty){
						ScrollViewManager.OnScrollFinished(thisInfos);
				}
		}

		private void Handle_scrollStart ()
		{
				// Scale zero hides the lock text during scrolling without deactivating it.
				lockText.transform.localScale = Vector3.zero;
		}

		private void Handle_scrollFinished (ScrollInfos infos)
		{
				thisInfos = infos;
				
				foreach(Players player in players){
						// Matching is by exact GameObject name; with no match nothing is
						// broadcast.
						if(player.gameObject.name == infos.name){
								MenuManager.OnPlayerSwitch(player,player.GetComponent<CharacterLocalization>());
								
								//设置穿装备
								InvertroyManager.SetCharacter(player.character);
								
								if (player.player.IsUnlock()) {
										lockText.transform.localScale = Vector3.zero;
								} else {
										lockText.transform.localScale = Vector3.one;
								} 
						}
				}
		}

		void OnDisable () {
				ScrollViewManager._scrollFinished -= Handle_scrollFinished;
				ScrollViewManager._scrollStart -= Handle_scrollStart;
		}
}
