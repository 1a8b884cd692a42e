/*
 * Counts up while the mask is active; after five seconds it shows the cannot-connect notice once
 * and sets ArenaManager.CanNotConnect. Enabling resets both.
 */
using UnityEngine;

public class ConnectMask : MonoBehaviour {


	public GameObject canNotConnect;
	public float time;

	void OnEnable(){
		canNotConnect.SetActive(false);
		time =0;
	}
	void Update () {
		time+=Time.deltaTime;
		if(time>=5&&!canNotConnect.activeSelf){
			canNotConnect.SetActive(true);
			ArenaManager.CanNotConnect=true;
		}
	}

	public void CloseButton(){
		gameObject.SetActive(false);
	}
}
