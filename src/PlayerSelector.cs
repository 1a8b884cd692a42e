/*
 * Keeps level up warning markers above the player characters in the select view. When the selector
 * opens or closes, when the player screen toggles, or when player data is refreshed, it rechecks
 * each object tagged Player. It adds or removes a warning depending on whether that player has
 * unspent stat points.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PlayerSelector : MonoBehaviour
{
        public GameObject canvas;
        public GameObject playerGroup;
        public Text levelName;
        public GameObject levelUpWarning;

        private Camera camera;

        void Awake()
        {
                // The camera is taken from this object or one of its parents.
                camera = GetComponentInParent<Camera>();
                SwitchPlayerSelector(false);
        }

        void OnEnable()
        {
                MenuManager._playerSelector += Handle_playerSelector;
                MenuManager._playerSet += Handle_playerSet;
                PotionManager._openPotionShop += Handle_openPotionShop;
		MenuManager._refreshData += Handle_refreshData;
        }

	private void Handle_refreshData (Players player)
	{
                CheckPlayerLevelUp ();
	}

	private void Handle_openPotionShop (bool open)
	{
		
	}

	private void Handle_playerSet(bool isOpen)
        {
                // Opening the player screen means closing the selector, hence the inverted flag.
                SwitchPlayerSelector(!isOpen);
                CheckPlayerLevelUp();
        }

        private void Handle_playerSelector(bool isOpen)
        {
                SwitchPlayerSelector(isOpen);
                CheckPlayerLevelUp();
        }

        void OnDisable()
        {
                MenuManager._playerSelector -= Handle_playerSelector;
                MenuManager._playerSet -= Handle_playerSet;
                PotionManager._openPotionShop -= Handle_openPotionShop;
		MenuManager._refreshData -= Handle_refreshData;
        }

        private void SwitchPlayerSelector(bool isShow)
        {
		
        }

        public void PlayButton()
        {
                // Loads the scene named Level by name.
                Application.LoadLevel("Level");
        }

        private void CheckPlayerLevelUp()
        {
                // FindGameObjectsWithTag returns only active objects, and each one must carry a
                // Players component.
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject player in players)
			{
				
				Players playerInfos = player.GetComponent<Players> ();
                        
                        if (playerInfos.player.spPoints > 0) {
                                LevelUpWarning warning = player.GetComponentInChildren<LevelUpWarning>();
                                // A warning is created only when none is found among the children,
                                // so repeated checks do not stack markers; the new one is placed
                                // at the player's head position and parented so it moves with the
                                // player.
                                if(!warning){
					GameObject go = Instantiate(levelUpWarning,playerInfos.HeadPos(), Quaternion.identity)
						as GameObject;
					go.transform.SetParent(player.transform);
				}

				
                        } else {
                                LevelUpWarning warning = player.GetComponentInChildren<LevelUpWarning>();
                                // Only the first warning found is destroyed.
                                if(warning)
                                        Destroy(warning.gameObject);
                        }
                }
		
	}
}
