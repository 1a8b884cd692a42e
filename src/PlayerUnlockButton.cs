/*
 * Remembers the player most recently reported by the menu's switch event. On click, it starts that
 * player's unlock if coins cover the price, and otherwise shows the not-enough-coins tip. No coins
 * are deducted here; the button only removes the lock and raises MenuManager.OnUnlockPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PlayerUnlockButton : MonoBehaviour {

    /// <summary>
    /// Filled only by the switch event. ButtonClick reads it directly, so a switch must have
    /// arrived after enable before any click.
    /// </summary>
    Players thisPlayer;
	// Use this for initialization
    void Awake()
    {
        if (!SlashTools.cancelLocalization)
        {
            // When localization is not cancelled, the button's Image sprite is replaced at wake.
            SlashTools.SetSprite(GetComponent<Image>(), "UnlockCN");
        }

    }

	void OnEnable()
    {
        MenuManager._playerSwitch += Handle_playerSwitch;
    }

    public void ButtonClick()
    {
       
        // A price equal to the balance is enough.
        if (thisPlayer.player.UnlockPrice() <= PlayerData.MyCoins)
        {
            // During the Level_05 guide step only the Archer may be unlocked; other characters
            // return silently with no tip.
            if (Manager.TargetLevel == GuideLevel.Level_05)
            {
                if (thisPlayer.character != Characters.Archer)
                {
                    return;
                }
            }
            thisPlayer.removeLocked();
            MenuManager.OnUnlockPlayer(thisPlayer);
            AudioManager.OnAudioPlay("Button01", 1, 1, false, 0);
        }
        else
        {
            SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Coins, true);
        }
            
    }

    void Handle_playerSwitch(Players player, CharacterLocalization localization)
    {
        thisPlayer = player;
    }

    void OnDisable()
    {
         MenuManager._playerSwitch -= Handle_playerSwitch;
    }
}
