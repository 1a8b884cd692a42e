/*
 * Pops the object in on Awake, scaling it from zero to full size over 0.5 seconds with a back-ease
 * overshoot.
 */
using UnityEngine;
using Holoville.HOTween;
public class HelpGroundAni : MonoBehaviour {
	void Awake () {
		transform.localScale=Vector3.zero;
		HOTween.To (transform, 0.5f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseOutBack));
	}
}
