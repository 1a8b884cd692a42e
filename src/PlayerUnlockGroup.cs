/*
 * Confirmation popup for unlocking a character. The menu's unlock-player event stores the player,
 * shows the group and fades the background in. OK unlocks, charges the price, closes, reports a
 * scroll to that character and announces the finished unlock. Close is refused until the guide
 * reaches Extra_Module.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PlayerUnlockGroup : MonoBehaviour {

    public GameObject group;
    public Image backGround;

    /// <summary>
    /// Set by Handle_unlockPlayer; OkButton relies on it having been set first.
    /// </summary>
    Players thisPlayer;

    void OnEnable()
    {
        MenuManager._unlockPlayer += Handle_unlockPlayer;
    }

    void Handle_unlockPlayer(Players player)
    {
        thisPlayer = player;
        group.SetActive(true);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.5f));
    }

    void OnDisable()
    {
        MenuManager._unlockPlayer -= Handle_unlockPlayer;
    }
    public void CloseButton()
    {
        // Enum comparison: during every guide step before Extra_Module the popup ignores Close and
        // can only be left through OK.
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        group.SetActive(false);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
        AudioManager.OnAudioPlay("Button01", 1, 1, false, 0);
    }

    public void OkButton()
    {
        // UnlockPrice is read after UnlockPlayer has run, and that value is what gets charged.
        thisPlayer.player.UnlockPlayer();
        PlayerData.SaveCoins(0,thisPlayer.player.UnlockPrice() ,GoldCost.UnlockCharacter,thisPlayer.character.ToString());
        MenuManager.OnRefreshCount();
        group.SetActive(false);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
        // The character's enum name is passed as the scroll target before the finished-unlock
        // event is raised.
        ScrollInfos info = new ScrollInfos()
        {
            name = thisPlayer.character.ToString(),
        };
        ScrollViewManager.OnScrollFinished(info);
        AudioManager.OnAudioPlay("Button01", 1, 1, false, 0);
        MenuManager.OnUnlockPlayerFinished(thisPlayer);
    }
}
