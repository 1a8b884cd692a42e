/*
 * Positions and fills an item info tooltip in response to show and close events from
 * InvertroyManager and SmallTipsManager. A show event stores the item's position, the equip and
 * the camera position, then places the panel beside the item on the side facing the camera. Close
 * returns the panel to the position it had in Awake.
 */
using UnityEngine;

public class ShowItemInfoTips : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 targetPos;
	private MyEquip targetEquip;
	
	private Vector3 cameraPos;
	public EquipDisplayer displayer;
	
	void Awake(){
		startPos = transform.position;
		// Integer division makes this true for 4:3 screens such as 1024x768, where both sides
		// equal 256. Those screens get a smaller panel and, in ShowInfos, a smaller horizontal
		// offset.
		if (Screen.width / 4 == Screen.height / 3) {
			transform.localScale = Vector3.one * 0.85f;
		}
	}

	void OnEnable () {
        InvertroyManager ._showItemInfo += Handle_showItemInfo;
        InvertroyManager._closeItemInfo += Handle_closeItemInfo;
        SmallTipsManager._showItemInfoTips += Handle_showItemInfo;
        SmallTipsManager._closeItemInfoTips += Handle_closeItemInfo;
	}

	void Handle_closeItemInfo ()
	{
		transform.position = startPos;
		CancelInvoke ("ShowInfos");
	}

	void Handle_showItemInfo (Vector3 pos, MyEquip equip, Vector3 _cameraPos)
	{
		targetPos = pos;
		targetEquip = equip;
		cameraPos = _cameraPos;
		ShowInfos ();	
	}

	/// <summary>
	/// This public overload places the panel exactly at the given position, with no offset.
	/// </summary>
	public void ShowInfos(Vector3 postion, MyEquip equip){
		targetEquip = equip;
		transform.position = postion;
        displayer.Display(targetEquip);
	}
	
	void ShowInfos()
	{
		float x = 7;
		if (Screen.width / 4 == Screen.height / 3) {
			x = 4.5f;
		}
		float y = 2;
		// Offsets point toward the camera's centre. With the item at (10, 5) and the camera at (0,
		// 0), the panel goes to (3, 3), or to (5.5, 3) on 4:3 screens.
		if (targetPos.x > cameraPos.x) {
			x = -x;
		}
		if (targetPos.y > cameraPos.y) {
			y = -y;
		}
		transform.position = new Vector3 (targetPos.x + x, targetPos.y + y,targetPos. z);  
        displayer.Display(targetEquip);
	}
	


	void OnDisable(){
        InvertroyManager._showItemInfo -= Handle_showItemInfo;
        InvertroyManager._closeItemInfo -= Handle_closeItemInfo;
        SmallTipsManager._showItemInfoTips -= Handle_showItemInfo;
        SmallTipsManager._closeItemInfoTips -= Handle_closeItemInfo ;
	}
}
