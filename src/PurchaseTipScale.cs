/*
 * Pops this object when PlayerData reports a purchase of the matching type. It jumps to 1.5 scale
 * and, after a 0.5 second delay, bounces back to 1 over 0.35 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class PurchaseTipScale : MonoBehaviour {

    public PurchaseType _type;
	void OnEnable()
    {
        PlayerData._pruchse += Handle_pruchse;
    }

    void Handle_pruchse(PurchaseType type)
    {
        if (_type == type)
        {
            // Killing running tweens first makes repeated purchases restart the pop from 1.5
            // instead of stacking two scale tweens.
            HOTween.Kill(transform);
            transform.localScale = Vector3.one * 1.5f;
            HOTween.To(transform, 0.35f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBounce).Delay(0.5f));
        }
    }

    void OnDisable()
    {
        PlayerData._pruchse -= Handle_pruchse;
    }
}
