/*
 * Starts one endless HOTween loop on this object's transform at Start, chosen by _type: a full
 * spin about z, or a vertical or horizontal back-and-forth.
 */
using UnityEngine;
using Holoville.HOTween;

public class MyAnimations : MonoBehaviour 
{
	public enum type{Rotate360,UpDown,LeftRight};
	public type _type;
	public EaseType easeType;
	public float distance;
	public float time;

	void Start () 
	{
		switch (_type) {
		case type.Rotate360:
			Rotate360();
			break;
		case type.UpDown:
			UpDown();
			break;
		case type.LeftRight:
			LeftRight();
			break;
		}
	}

	void Rotate360()
	{
		// Subtracting -360 adds 360 to z, so z 30 tweens to 390; Restart then jumps back to 30,
		// which makes the spin look continuous.
		Vector3 newAngle = transform.eulerAngles - new Vector3 (0, 0, -360);
        Holoville.HOTween.HOTween.To(transform, time, new TweenParms().Prop("eulerAngles", newAngle).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
	}

	void UpDown()
	{
		// The target is distance below the world position at Start; Yoyo swings back each time,
		// and each leg lasts time seconds.
		Vector3 newPos = transform.position - new Vector3(0,distance,0);
        Holoville.HOTween.HOTween.To(transform, time, new TweenParms().Prop("position", newPos).Ease(easeType).Loops(-1, LoopType.Yoyo));
    }

    void LeftRight()
    {
        Vector3 newPos = transform.position - new Vector3(distance, 0, 0);
        Holoville.HOTween.HOTween.To(transform, time, new TweenParms().Prop("position", newPos).Ease(easeType).Loops(-1, LoopType.Yoyo));
    }
}
