/*
 * Runs the level-five tutorial for unlocking a player. The hand points at "playerInfo", then
 * "rightButton" in the player set, then "unlockButton" after the scroll view moves right. It then
 * points at "confirmOk", at "backButton" once the unlock finishes, and at "toMap" after a player
 * is set to battle. Start grants coins once and picks the first step from HelpManager's unlock and
 * battle flags, or deactivates the object off that level. Most steps clear the hint through
 * allSetActiveFalse and place the hand after a short Invoke delay. cofirmOldPos carries the OK
 * button's local position from unlockConfirm to Handle_unlockPlayerFinished.
 */
using UnityEngine;
using System.Collections;

public class UnlockPlayerTip : MonoBehaviour {
    public GameObject group;
    public GameObject hand1;
    

    Vector3 cofirmOldPos;
	// Use this for initialization
	void Start () {
        if (Manager.TargetLevel == GuideLevel.Level_05 && !SlashTools.cancelTutorial)
        {
            // The grant runs only while the flag reads 0; setting it to 1 right after stops a
            // repeat.
            if (TactilePlayerData.GetInt("GetUnlockPlayerCoins") == 0)
            {
                PlayerData.SaveCoins(2000, 0, GoldCost.UNKNOWN, null);
                TactilePlayerData.SetInt("GetUnlockPlayerCoins", 1);
            }
            if (HelpManager.HasUnlockPlayer == 0)
            {
                Invoke("DisableButtons", 0.1f);
            }
            // With HasUnlockPlayer set but HasPlayerToBattle still 0, neither hint starts here.
            if (HelpManager.HasUnlockPlayer != 0 && HelpManager.HasPlayerToBattle != 0)
            {
                Invoke("toMap", 0.1f);
            }
            
        }
        else
        {
            gameObject.SetActive(false);
            // On earlier tutorial levels, the shop, pet, sign and gift targets of the "UICamera"
            // manager are hidden.
            if (Manager.TargetLevel <= GuideLevel.Level_05 && !SlashTools.cancelTutorial)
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
    void DisableButtons()
    {
        group.SetActive(true);
        hand1.SetActive(true);
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
        // Targeting "playerInfo" also shows the guide mask; the hand then sits 140 local units
        // above the target.
        targetManager.objToTargetPostion(hand1, "playerInfo");
        hand1.transform.localPosition += new Vector3(0f, 140f, 0);
        HelpManager.TipMoveLoop(hand1.transform, -0.5f);
    }
    void OnEnable()
    {
        MenuManager._playerSelector += Handle_playerSelector;
        MenuManager._playerSet += Handle_playerSet;
        ScrollViewManager._moveRight += Handle_moveRight;
        MenuManager._unlockPlayer += Handle_unlockPlayer;
        MenuManager._unlockPlayerFinished += Handle_unlockPlayerFinished;
        MenuManager._setPlayerToBattle += Handle_setPlayerToBattle;
        MenuManager._levelInfo += Handle_levelInfo;
    }

    void Handle_levelInfo(LevelInfos info)
    {
    }

    void Handle_setPlayerToBattle()
    {
        if (!SlashTools.cancelTutorial)
        {
            allSetActiveFalse();
            // After the player is set to battle, the map button is shown and 0.1 s later the hand
            // moves onto it.
            Invoke("toMapShow", 0.1f);
        }
    }

    void toMapShow()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
        targetManager.SetTargetActive("toMap", true);
        Invoke("toMap", 0.1f);
    }

    void toMap()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("UICamera");
        hand1.SetActive(true);
        targetManager.objToTargetPostion(hand1, "toMap");
        hand1.transform.eulerAngles = Vector3.zero;
        hand1.transform.localPosition += new Vector3(0f, 140f, 0); 
        HelpManager.TipMoveLoop(hand1.transform, -0.5f);
    }

    void Handle_unlockPlayerFinished(Players player)
    {
        if (!SlashTools.cancelTutorial)
        {
            allSetActiveFalse();
            if (HelpManager.HasUnlockPlayer == 0) 
            {
                // Guarded so only a 0 becomes 1; any other stored value is left alone.
                HelpManager.HasUnlockPlayer = 1;
            }
            TipTargetManager targetManager = TipTargetManager.getTipTargetManager("TipCamera");
            // Shows again the close button that unlockConfirm hid and writes back the OK button's
            // saved local position.
            targetManager.SetTargetActive("confirmClose", true);
            GameObject confirmButtonOkButton = targetManager.getGameObjByTag("confirmOk");
            confirmButtonOkButton.transform.localPosition = cofirmOldPos;

            //再回到玩家信息
            TipTargetManager playerInfoManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
            playerInfoManager.SetTargetActive("backButton", true);
            hand1.SetActive(true);
            // Turned before placement, then shifted 150 local units right of the back button, with
            // a leftward loop.
            hand1.transform.eulerAngles = new Vector3(0, 0, -90);
            playerInfoManager.objToTargetPostion(hand1, "backButton");
            hand1.transform.localPosition += new Vector3(150, 0, 0);
            HelpManager.TipMoveLoop_Left(hand1.transform, -0.5f);
        }
    }

    void Handle_unlockPlayer(Players player)
    {
        if (!SlashTools.cancelTutorial)
        {
            allSetActiveFalse();
            // The confirm hint waits 0.05 s before reading the confirm buttons.
            Invoke("unlockConfirm", 0.05f);
        }
    }
    void unlockConfirm()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("TipCamera");
        targetManager.SetTargetActive("confirmClose", false);
        GameObject confirmButtonOkButton = targetManager.getGameObjByTag("confirmOk");
        // Saved here for Handle_unlockPlayerFinished to restore.
        cofirmOldPos = confirmButtonOkButton.transform.localPosition;
        Vector3 confirmClosePos = targetManager.getGameObjByTag("confirmClose").transform.localPosition;
        hand1.SetActive(true);
        targetManager.objToTargetPostion(hand1, "confirmOk");
        hand1.transform.eulerAngles = new Vector3(0, 0, -90);
        // Offset 180 right and 20 down from "confirmOk" after the turn; the same offset is used
        // for "unlockButton".
        hand1.transform.localPosition += new Vector3(180, -20, 0);
        HelpManager.TipMoveLoop_Left(hand1.transform, -0.5f);
    }

    void Handle_moveRight()
    {
        if (!SlashTools.cancelTutorial)
        {
            allSetActiveFalse();
            // Waits half a second before showing the unlock hint, longer than the other steps'
            // delays.
            Invoke("unlockGuide", 0.5f);
        }
    }

    void unlockGuide()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
        // The back button stays hidden during the unlock hint; Handle_unlockPlayerFinished shows
        // it again.
        targetManager.SetTargetActive("backButton", false);
        hand1.SetActive(true);
        // Hides both arrows; "leftButon" is looked up as spelled.
        targetManager.SetTargetActive("leftButon", false);
        targetManager.SetTargetActive("rightButton", false);
        targetManager.objToTargetPostion(hand1, "unlockButton");
        hand1.transform.eulerAngles = new Vector3(0, 0, -90);
        hand1.transform.localPosition += new Vector3(180, -20, 0);
        HelpManager.TipMoveLoop_Left(hand1.transform, -0.5f);
    }

    void Handle_playerSet(bool isOpen)
    {
        if (!SlashTools.cancelTutorial)
        {
            if (isOpen)
            {
                allSetActiveFalse();
                // Opening the player set leads to the right-arrow hint after 0.1 s; closing it
                // only clears the hint.
                Invoke("playerChangeButtonGuide", 0.1f);
            }
            else
            {
                allSetActiveFalse();
            }
        }
    }
    void playerChangeButtonGuide()
    {
        TipTargetManager targetManager = TipTargetManager.getTipTargetManager("PlayerInfoCamera");
        targetManager.SetTargetActive("backButton", false);
        hand1.SetActive(true);
        targetManager.objToTargetPostion(hand1, "rightButton");
        hand1.transform.eulerAngles = new Vector3(0, 0, -90);
        hand1.transform.localPosition += new Vector3(120, 0, 0);
        HelpManager.TipMoveLoop_Left(hand1.transform, -0.5f);
    }
    void Handle_playerSelector(bool isOpen)
    {
        if (!SlashTools.cancelTutorial)
        {
            if (isOpen == true)
            {
                // Only before the unlock: the group is hidden while the selector is open.
                if (HelpManager.HasUnlockPlayer == 0)
                {
                    group.SetActive(false);
                    StartCoroutine(DisablePlayer());
                }
                
            }
            else
            {
                // After the unlock, closing the selector clears the hint and deactivates this
                // object, which also removes its handlers through OnDisable.
                if (HelpManager.HasUnlockPlayer == 1)
                {
                    allSetActiveFalse();
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
    IEnumerator DisablePlayer()
    {
        yield return new WaitForEndOfFrame();
    }

    void OnDisable()
    {
        MenuManager._playerSelector -= Handle_playerSelector;
        MenuManager._playerSet -= Handle_playerSet;
        ScrollViewManager._moveRight -= Handle_moveRight;
        MenuManager._unlockPlayer -= Handle_unlockPlayer;
        MenuManager._unlockPlayerFinished -= Handle_unlockPlayerFinished;
        MenuManager._setPlayerToBattle -= Handle_setPlayerToBattle;
        MenuManager._levelInfo -= Handle_levelInfo;
    }

    /// <summary>
    /// Clears the current step: hides the hand, stops its looping move and hides the group.
    /// </summary>
    void allSetActiveFalse()
    {
        hand1.SetActive(false);
        HelpManager.TipMoveKill(hand1.transform);
        group.SetActive(false);
        
    }
}
