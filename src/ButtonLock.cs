/*
 * Shows a locked look for a menu entry while progress, read as the target level or the team level
 * per _type, is below targetID, and removes the whole object otherwise or once the tutorial is
 * cancelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLock : MonoBehaviour {

	public type _type;
	public int targetID;
	public GameObject[] objects;
	public Button button;
	public Text[] texts;
	public Image[] images;

	// Use this for initialization
	void Start () {
		if (!SlashTools.cancelTutorial) {
			int id = 0;
			switch (_type) {
			case type.targetLevel:
				id = Manager.TargetLevel;
				break;
			case type.teamLevel:
				id = TeamLevelManager.teamLevel;
				break;
			}
			
			// E.g. targetID 5 with progress 3 keeps this object shown, with its listed parts
			// hidden or grayed and the button off; progress 5 or more hides it.
			if (id < targetID) {
				foreach (GameObject obj in objects) {
					obj.SetActive(false);
				}
				foreach (Text text in texts) {
					text.color = Color.gray;
				}
				foreach (Image image in images) {
					image.color = Color.gray;
				}
				if (button) {
					button.enabled = false;
					button.GetComponent<Image>().color = Color.gray;
				}
			}else {
				gameObject.SetActive(false);
			}
		}else {
			gameObject.SetActive(false);
		}
	}
	
	public enum type {
		targetLevel,
		teamLevel,
	}
}
