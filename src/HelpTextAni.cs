/*
 * Fades a Text in from transparent over 0.2 seconds while shrinking it from 1.5 times to normal
 * size over 0.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
public class HelpTextAni : MonoBehaviour {
	Text text;
	void Awake () {
		text=GetComponent<Text>();
		Color col=text.color;
		col.a=0;
		text.color=col;

		col.a=1;
		HOTween.To (text, 0.2f, "color",col);
		transform.localScale=Vector3.one*1.5f;	
		HOTween.To (transform, 0.25f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseOutSine));
	}
}
