/*
 * Walks the player through the level-three skill stone upgrade by moving one hand across the
 * "playerInfo", "skillButton", "upButton", "backButton" and "toMap" targets. Start picks the first
 * step: the "playerInfo" hint if HelpManager reports the tip unfinished, the map hint if finished,
 * or deactivation off that level. Most step handlers clear the hand, its loop and the group
 * through allSetActiveFalse, then place the hand through a TipTargetManager lookup and restart its
 * loop, several after a short Invoke delay. Completion is recorded on the upgrade click, and
 * closing the selector afterward deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillStoneTip : MonoBehaviour
{
    public Button campButton;
    public GameObject group;
    public GameObject tipHand1;

	// Use this for initialization
	void Start () {
        if (Manager.TargetLevel== GuideLevel.Level_03 && !SlashTools.cancelTutorial)
        {
            // Both outcomes run 0.1 s later through Invoke rather than inside Start.
            if (HelpManager.HasFinishedSkillStoneTip() == false)
            {
                Invoke("DisableButtons", 0.1f);
            }
            else
            {
                Invoke("toMap", 0.1f);
            }
        }
        else
        {
            gameObject.SetActive(false);
            // On earlier tutorial levels shop, pet, sign and gift are hidden here.
            if (Manager.TargetLevel <= GuideLevel.Level_03 && !SlashTools.cancelTutorial)
            {
                TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
                if (targetManager != null)
                {
                    targetManager.SetTargetActive("shop", false);
                    targetManager.SetTargetActive("pet", false);
                    targetManager.SetTargetActive("sign", false);
                    targetManager.SetTargetActive("gift", false);
                }
            }
        }
	}
    void OnEnable()
    {
        MenuManager._playerSelector += Handle_playerSelector;
        MenuManager._playerSet += Handle_playerSet;
        HelpManager._playerSkillButtonClick += Handle_playerSkillButtonClick;
        MenuManager._skillUpgrade += Handle_skillUpgrade;
        HelpManager._playerSkillUpgradeClick += Handle_playerSkillUpgradeClick;
        MenuManager._skillUpgradeFinished += Handle_skillUpgradeFinished;

        MenuManager._levelInfo += Handle_levelInfo;
    }

    void Handle_levelInfo(LevelInfos info)
    {
        
    }

    void Handle_skillUpgradeFinished()
    {
        // Disabling the Button component leaves the camp button visible but unclickable once an
        // upgrade finishes.
        campButton.enabled = false;

    }

    void Handle_playerSkillUpgradeClick()
    {
        // Recorded before the hand moves on, so a later Start jumps straight to the map hint and
        // closing the selector deactivates this object.
        HelpManager.FinishedSkillStoneTip();
        allSetActiveFalse();
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
        // Brings back the back button that playerSkillButtonGuide hid.
        targetManager.SetTargetActive("backButton", true);
        tipHand1.SetActive(true);
        // Set outright like the other steps, so a repeated click does not turn the hand further.
        tipHand1.transform.eulerAngles = new Vector3(0, 0, -90);
        targetManager.objToTargetPostion(tipHand1, "backButton");
        tipHand1.transform.localPosition += new Vector3(150, 0, 0);
        HelpManager.TipMoveLoop_Left(tipHand1.transform, -0.5f);
    }

    void Handle_skillUpgrade(Characters _characters, SkillType _skillType)
    {
        
    }

    void Handle_playerSkillButtonClick()
    {
        allSetActiveFalse();
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
        tipHand1.SetActive(true);
        // Placed on "upButton", turned, then pushed 100 local units down; the same pattern serves
        // "skillButton".
        targetManager.objToTargetPostion(tipHand1, "upButton");
        tipHand1.transform.eulerAngles = new Vector3(0, 0, 180);
        tipHand1.transform.localPosition += new Vector3(0, -100, 0);
        HelpManager.TipMoveLoop(tipHand1.transform, -0.5f);
    }

    void Handle_playerSet(bool isOpen)
    {
        if (isOpen)
        {
            allSetActiveFalse();
            // Opening the player set starts the skill button hint after 0.1 s; closing it goes to
            // the map hint instead.
            Invoke("playerSkillButtonGuide", 0.1f);
        }
        else
        {
            allSetActiveFalse();
            Invoke("toMapShow", 0.1f);
        }
    }
    void playerSkillButtonGuide()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
        // The back button is hidden while the skill button hint shows; the upgrade click handler
        // shows it again.
        targetManager.SetTargetActive("backButton", false);
        tipHand1.SetActive(true);
        targetManager.objToTargetPostion(tipHand1, "skillButton");
        tipHand1.transform.eulerAngles = new Vector3(0, 0, 180);
        tipHand1.transform.localPosition += new Vector3(0, -100, 0);
        HelpManager.TipMoveLoop(tipHand1.transform, -0.5f);
    }
    void toMapShow()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
        // The map button is made visible first, and the hand is placed on it 0.1 s later in toMap.
        targetManager.SetTargetActive("toMap", true);
        Invoke("toMap", 0.1f);
    }
    void toMap()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
        tipHand1.SetActive(true);
        // A "toMap" lookup also shows the guide mask, with its cut-out offset set by
        // TipTargetManager.
        targetManager.objToTargetPostion(tipHand1, "toMap");
        tipHand1.transform.eulerAngles = Vector3.zero;
        tipHand1.transform.localPosition += new Vector3(0, 140, 0); 
        HelpManager.TipMoveLoop(tipHand1.transform, -0.5f);
    }

    void Handle_playerSelector(bool isOpen)
    {
        if (isOpen)
        {
            // Opening the player selector hides the group and, 0.1 s later, turns off the collider
            // of every Player-tagged object.
            group.SetActive(false);
            Invoke("DisablePlayer", 0.1f);
        }
        else
        {
            // Once the tip is recorded as finished, closing the selector ends this guide.
            if (HelpManager.HasFinishedSkillStoneTip() == true)
            {
                gameObject.SetActive(false);
            }
        }
    }
    void OnDisable()
    {
        MenuManager._playerSelector -= Handle_playerSelector;
        MenuManager._playerSet -= Handle_playerSet;
        HelpManager._playerSkillButtonClick -= Handle_playerSkillButtonClick;
        MenuManager._skillUpgrade -= Handle_skillUpgrade;
        HelpManager._playerSkillUpgradeClick -= Handle_playerSkillUpgradeClick;
        MenuManager._skillUpgradeFinished -= Handle_skillUpgradeFinished;
        MenuManager._levelInfo -= Handle_levelInfo;
    }
    void DisableButtons()
    {
        group.SetActive(true);
        tipHand1.SetActive(true);
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera"); 
        // Targeting "playerInfo" also shows the guide mask; the hand then sits 140 local units
        // above the target.
        targetManager.objToTargetPostion(tipHand1, "playerInfo");
        tipHand1.transform.localPosition += new Vector3(0f, 140f, 0);
        HelpManager.TipMoveLoop(tipHand1.transform, -0.5f);
    }
    void allSetActiveFalse()
    {
        tipHand1.SetActive(false);
        // Killing the tween stops the looping move so the next step can start a fresh one on the
        // same transform.
        HelpManager.TipMoveKill(tipHand1.transform);
        group.SetActive(false);
    }
    void DisablePlayer()
    {
        GameObject[] playerObjs = GameObject.FindGameObjectsWithTag("Player");
        if (playerObjs.Length != 0)
        {
            foreach (GameObject playerObj in playerObjs)
            {
                playerObj.GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
