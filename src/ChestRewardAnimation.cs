/*
 * Pops a reward icon with a "+count" label into view at a given position, lets it float up and
 * fade, then destroys the object; scale is forced to zero on Awake, Start and OnEnable so nothing
 * shows before animationPlay runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class ChestRewardAnimation : MonoBehaviour {

	Image icon;
	Text countText;

	void Awake () {
		transform.localScale = Vector3.zero;
		icon = GetComponent<Image>();
		countText = GetComponentInChildren<Text>();
	}

	void Start () {
		transform.localScale = Vector3.zero;
	}

	void OnEnable () {
		transform.localScale = Vector3.zero;
	}

	public void animationPlay (ItemData itemData ,Vector3 pos,float delay = 0) {
		countText.text = "+" + itemData.num.ToString();
		SlashTools.SetSprite(icon,itemData.getImageName());
		Handle_openChest(pos,delay);
	}

	void Handle_openChest (Vector3 pos,float delay) {
		transform.localScale = Vector3.zero;
		transform.position = pos;
		icon.color = Color.white;
		countText.color = Color.white;
		// Grows to full size over 0.2 s after the delay, then chains into Disappear.
		HOTween.To(transform,0.2f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack).Delay(delay).OnStepComplete(Disappear));
	}

	void OnDisable () {

	}

	void Disappear () {
		// After a 0.5 s hold, rises 2 units while icon and text fade to transparent over 0.8 s;
		// the end of the text fade destroys the object.
		HOTween.To(transform,0.8f,new TweenParms().Prop("position",transform.position + new Vector3(0,2,0)).Ease(EaseType.EaseInQuad).Delay(0.5f));
		Color color = Color.white;
		color.a = 0;
		HOTween.To(icon,0.8f,new TweenParms().Prop("color",color).Delay(0.5f));
		HOTween.To(countText,0.8f,new TweenParms().Prop("color",color).Delay(0.5f).OnStepComplete(stepComplete));
	}

	void stepComplete () {
		Destroy(gameObject);
	}
}
