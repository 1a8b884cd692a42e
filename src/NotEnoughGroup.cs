/*
 * Shows a not-enough-gold or not-enough-diamonds prompt when SmallTipsManager raises its event,
 * and sends the player to the matching store tab on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughGroup : MonoBehaviour {
	public GameObject group; 
	public Image backGround;
	public GameObject goldGroup;  
	public GameObject diamondGroup;

	//通过存储金币和钻石的开关状态，然后在开关关闭后，重新生效
	private ResourceType resourceType;
	
	private void OnEnable() {
		SmallTipsManager._showNotEnough += Handle_showNotEnough;
	}
	
	private void Handle_showNotEnough (ResourceType _type, bool isOpen)
	{
		// Stored even on close, so OkButton uses the type from the last event received.
		resourceType = _type;
		if(isOpen){
			group.SetActive(true);
			if(resourceType == ResourceType.Gold){
				goldGroup.SetActive(true);
				diamondGroup.SetActive(false);
			}else if(resourceType == ResourceType.Diamonds){
				goldGroup.SetActive(false);
				diamondGroup.SetActive(true);
			}
		}else{
			group.SetActive(false);
		}
	}
	
	private void OnDisable() {
		SmallTipsManager._showNotEnough -= Handle_showNotEnough;
	}
	
	public void OkButton(){
		
		if(resourceType == ResourceType.Diamonds){
			// Diamonds open the store with its second flag set; any other type, gold included,
			// clears it.
			MenuManager.OnStore(true,true);
		}else{
			MenuManager.OnStore(true,false);
		}
		
		//关闭该cameral
		SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Diamonds,false);
		AudioManager.OnAudioPlay("Button01",1f,1f,false);
	}
	
	public void CloseButton(){
		SmallTipsManager.OnShowNotEnoughGroup(ResourceType.None,false);
		AudioManager.OnAudioPlay("Button01",1f,1f,false);
	}
}
