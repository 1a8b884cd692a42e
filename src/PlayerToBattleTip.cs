using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Pointing hand for the step that sends the newly unlocked character into battle on level 5.
/// </summary>
public class PlayerToBattleTip : MonoBehaviour
{

    public GameObject hand;
    public Transform to;
    public GameObject warrior;
	// Use this for initialization
    void Start()
    {
        // Both steps already recorded, so this hint never shows again.
        if (HelpManager.HasUnlockPlayer == 1 && HelpManager.HasPlayerToBattle == 1)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        MenuManager._playerSelector += Handle_playerSelector;
        MenuManager._setPlayerToBattle += Handle_setPlayerToBattle;
    }
    /// <summary>
    /// Marks the step done before anything else can re-show the hand; the flag is what Start checks
    /// next time.
    /// </summary>
    void Handle_setPlayerToBattle()
    {
        gameObject.SetActive(false);
        HOTween.Kill(transform);
        HelpManager.HasPlayerToBattle = 1;
    }
    void Handle_playerSelector(bool isOpen)
    {
        if (isOpen == true)
        {

            if (Manager.TargetLevel == GuideLevel.Level_05 && HelpManager.HasUnlockPlayer == 1 && HelpManager.HasPlayerToBattle == 0)
            {
                hand.SetActive(true);
                // Tweens this object, not the hand, looping from its position to the target
                // until the step is done; restart jumps back each cycle, and a reopened selector
                // keeps the loop already running.
                if (!HOTween.IsTweening(transform))
                    HOTween.To(transform, 2, new TweenParms().Prop("position", to.position).Loops(-1, LoopType.Restart));
                Invoke("DisableWarrior", 0.02f);
            }
        }
    }

    void OnDisable()
    {
        MenuManager._playerSelector -= Handle_playerSelector;
        MenuManager._setPlayerToBattle -= Handle_setPlayerToBattle;
    }
    /// <summary>
    /// Runs slightly after the selector opens so the warrior's collider is off once the selector is
    /// set up.
    /// </summary>
    void DisableWarrior()
    {
        if (warrior)
            warrior.GetComponent<Collider2D>().enabled = false;
    }
}
