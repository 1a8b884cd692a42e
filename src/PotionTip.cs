/*
 * Guides the level-two potion step. A first hand starts a looping move. Once the bag opens, a
 * second hand loops toward the player. After an SP potion is used, that second hand loops from the
 * player to moveToPos. A skill use then swaps the texts and re-enables the enemy. Start shows the
 * hint only on that level with the tutorial on and otherwise deactivates the object, and a victory
 * deactivates it too. Handlers are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class PotionTip : MonoBehaviour
{

    GameObject enemy;
    GameObject player;
    public GameObject group;
    public GameObject hand1;
    public GameObject hand2;
    public GameObject moveToPos;
    public GameObject text1;
    public GameObject text2;
    private bool isFirstOpen;

    void Start()
    {
        if (!SlashTools.cancelTutorial)
        {
            if (Manager.TargetLevel == GuideLevel.Level_02)
            {
                StartCoroutine(GetPlayerAndEnemy());
                group.SetActive(true);
                hand1.SetActive(true);
                HelpManager.TipMoveLoop(hand1.transform, -0.5f);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        // Set whichever branch Start took, so the first bag opening still counts as first; each
        // handler checks the cancel flag on its own.
        isFirstOpen = true;
    }
    IEnumerator GetPlayerAndEnemy()
    {
        // player and enemy stay null until this resumes at the end of the first frame, and
        // Handle_useSkill and both hand2 tweens read them.
        yield return new WaitForEndOfFrame();
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = GameObject.FindGameObjectWithTag("Enemy");
        // The enemy cannot be touched until a skill is used; Handle_useSkill turns this collider
        // back on.
        enemy.GetComponent<Collider2D>().enabled = false;
    }
    void OnEnable()
    {
        Manager.Level._openPotionBag += Handle_openPotionBag;
        Manager.Level._showPotionTip += Handle_showPotionTip;
        Manager.Level._useSpPotion += Handle_useSpPotion;
        Manager.Skills._useSkill += Handle_useSkill;
        Manager.Level._victroy += Handle_victroy;

    }
    void Handle_victroy(victroyType type)
    {
        if (!SlashTools.cancelTutorial)
        {
            gameObject.SetActive(false);
        }
    }
    void Handle_useSkill()
    {
        if (!SlashTools.cancelTutorial)
        {
            hand2.SetActive(false);
            text1.SetActive(false);
            text2.SetActive(true);
            enemy.GetComponent<Collider2D>().enabled = true;
        }
    }

    void Handle_useSpPotion()
    {
        if (!SlashTools.cancelTutorial)
        {
            // Killing first keeps a single loop, and the snap to the player makes each restarted
            // cycle run from the player to moveToPos.
            HOTween.Kill(hand2.transform);
            hand2.transform.position = player.transform.position;
            HOTween.To(hand2.transform, 2, new TweenParms().Prop("position", moveToPos.transform.position).Loops(-1, LoopType.Restart));
            // Later bag openings no longer send hand2 back toward the player.
            isFirstOpen = false;
        }
    }

    void Handle_showPotionTip()
    {

    }

    void Handle_openPotionBag(bool isOpen)
    {
        if (!SlashTools.cancelTutorial)
        {
            if (isOpen && isFirstOpen)
            {
                hand1.SetActive(false);
                hand2.SetActive(true);
                // A reopened bag keeps the loop already running instead of adding a second one.
                if (!HOTween.IsTweening(hand2.transform))
                {
                    HOTween.To(hand2.transform, 2, new TweenParms().Prop("position", player.transform.position).Loops(-1, LoopType.Restart));
                }
            }
        }
    }

    void OnDisable()
    {
        Manager.Level._openPotionBag -= Handle_openPotionBag;
        Manager.Level._showPotionTip -= Handle_showPotionTip;
        Manager.Level._useSpPotion -= Handle_useSpPotion;
        Manager.Skills._useSkill -= Handle_useSkill;
        Manager.Level._victroy -= Handle_victroy;
    }
}
