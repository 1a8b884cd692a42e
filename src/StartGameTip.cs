/*
 * On a mouse-up reported through HelpManager._disableTip, on tutorial levels up to four, shows the
 * group, moves this object onto the "RewardTip1" target of the "TipCamera" manager and starts its
 * looping move.
 */
using UnityEngine;

public class StartGameTip : MonoBehaviour {

    public GameObject group;
    TipTargetManager targetManager;


    void OnEnable()
    {
        HelpManager._disableTip += Handle_disableTip; 
    }

    void Handle_disableTip(MouseType type)
    {
        if (type == MouseType.mouseUp)
        {
            if (Manager.TargetLevel <= GuideLevel.Level_04 && !SlashTools.cancelTutorial)
                SearchTarget();
        }
    }
    void SearchTarget()
    {
        group.SetActive(true);
        TipTargetManager.objToTargetPostion(gameObject, "TipCamera", "RewardTip1");
        HelpManager.TipMoveLoop(transform, -0.5f);
    }

    void OnDisable()
    {
        HelpManager._disableTip -= Handle_disableTip;
    }
}
