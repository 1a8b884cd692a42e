/*
 * Relays open and close requests for the key reward panel through a static event.
 * OnKeyRewardInterface does nothing when no listener is subscribed.
 */
using UnityEngine;

public class KeyRewardsManager : MonoBehaviour {
	
	public delegate void KeyRewardInterfaceHandler(bool isOpen) ;
	public static event KeyRewardInterfaceHandler _keyRewardInterface ;
	
	public static void OnKeyRewardInterface(bool isOpen){
		if (_keyRewardInterface != null) {
			_keyRewardInterface (isOpen);
		}
	}
}
