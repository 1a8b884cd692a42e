/*
 * Places a selection marker on the slot object named after the current pet slot and bounces its
 * scale from 1.2 down to 1 over 0.35 s, or hides it by scaling to zero when no pet is chosen. It
 * refreshes on start and on each _petToBattle event.
 */
using UnityEngine;
using Holoville.HOTween;

public class PetSelectLine : MonoBehaviour {
	void Start () 
	{
        CheckTargetSlot();
	}

    void OnEnable()
    {
        PetsManager._petToBattle += Handle_petToBattle;
    }

    void Handle_petToBattle()
    {
        CheckTargetSlot();
    }

    void OnDisable()
    {
        PetsManager._petToBattle -= Handle_petToBattle;
    }
    void CheckTargetSlot()
    {
        if (PetsManager.GetTargetPet() != PetsType.None)
        {
            transform.localScale = Vector3.one;
            HOTween.Kill(transform);
            transform.position = GameObject.Find(PetsManager.GetPetSlot().ToString()).transform.position;
            transform.localScale = Vector3.one * 1.2f;
            HOTween.To(transform, 0.35f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBounce));
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }
}
