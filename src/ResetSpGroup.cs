/*
 * Popup for resetting the current player's stat points for diamonds. It tracks the player from the
 * switch event and opens or closes on the reset event. OK checks the balance, resets from the
 * player's base values, broadcasts a refresh and a close, and then charges.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class ResetSpGroup : MonoBehaviour {

    public Image backGround;

    public Players _player;
    public GameObject group;
    public Text priceText;

    /// <summary>
    /// The single price shown in the text, checked against the balance and charged.
    /// </summary>
    int price = 60;
    void OnEnable()
    {
        //注册
        MenuManager._resetSp += Handle_resetSp;
        MenuManager._playerSwitch += Handle_playerSwitch;
        
    }

    void Handle_playerSwitch(Players player, CharacterLocalization localization)
    {
        _player = player;
    }
    void Handle_resetSp(bool isOpen)
    {
        if (isOpen)
        {
            group.SetActive(true);
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.75f));
            // The text asks whether to spend the price in diamonds to reset attributes.
            priceText.text = "是否消耗"+price+"钻石重置属性";
        }
		else
		{
			group.SetActive(false);
			StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
		}
    }

    void OnDisable()
    {
        //反注册
        MenuManager._resetSp -= Handle_resetSp;
        MenuManager._playerSwitch -= Handle_playerSwitch;
    }

    public void OkButton()
    {
        if (PlayerData.MyDiamonds >= price)
        {
            // _player is public but is overwritten on every switch. It is reset from its own base
            // strength, agility, magic and stamina values.
            _player.player.ResetSp(_player.baseStr, _player.baseAgi, _player.baseMag, _player.baseSta);
            MenuManager.OnRefreshData(_player);
            // Closing goes through MenuManager.OnResetSp(false) instead of hiding the group here,
            // and the charge comes last.
            MenuManager.OnResetSp(false);
            PlayerData.SaveDiamonds(0, price, DiamondCost.ResetSP,null);
        }
        else
        {
            SmallTipsManager.OnShowSmallTip(SmallTipType.NotEnoughDiamonds);
        }
        
    }

    public void Closebutton()
    {
        MenuManager.OnResetSp(false);
    }


}
