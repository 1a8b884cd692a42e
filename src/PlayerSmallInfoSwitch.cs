/*
 * Fills the hp, crit and attack texts whenever the menu reports a player switch or an equipment
 * change. It also slides the box between its starting position and a point two units higher using
 * HOTween. The attack line shows the magic damage range with the magic icon for the Mage, and the
 * physical damage range with the damage icon for every other character.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PlayerSmallInfoSwitch : MonoBehaviour {

    /// <summary>
    /// Captured once in Awake from the world position. Show tweens back here, and Close tweens to
    /// two units above it.
    /// </summary>
    private Vector3 startPos;
    public Text lvText;
    public Text hpText;
    public Text critText;

    public Text attackText;
    public Image attackIcon;
    public Sprite danmageSprite;
    public Sprite magicSprite;
	// Use this for initialization
    void Awake()
    {
        startPos = transform.position;
    }

	void OnEnable()
    {
        MenuManager._playerSwitch += Handle_playerSwitch;
        MenuManager._playerUpdateEquip += Handle_playerUpdateEquip;
    }

    void Handle_playerSwitch(Players player, CharacterLocalization localization)
    {
        hpText.text = player.player.hp.ToString();
        // One decimal place: a crit rate of 12.345 shows "12.3%".
        critText.text = player.player.critRate.ToString("0.0")+"%";
        if (player.character == Characters.Mage)
        {
            attackIcon.sprite = magicSprite;
            // The damage vector's x and y are printed as a range rounded to whole numbers, so
            // (10.4, 15.6) shows "10 - 16".
            attackText.text = player.player.magicDanmage.x.ToString("0") + " - " + player.player.magicDanmage.y.ToString("0");
        }
        else
        {
            attackText.text = player.player.danmage.x.ToString("0") + " - " + player.player.danmage.y.ToString("0");
            attackIcon.sprite = danmageSprite;
        }
    }

    void Handle_playerUpdateEquip(Players player, string slotName)
    {
        // An equipment change reuses the switch handler; the null localization is never read
        // there.
        Handle_playerSwitch(player, null);
    }

    void OnDisable()
    {
        MenuManager._playerSwitch -= Handle_playerSwitch;
        MenuManager._playerUpdateEquip -= Handle_playerUpdateEquip;
    }

    public void Show()
    {
        HOTween.To(transform, 0.3f, new TweenParms().Prop("position", this.startPos).Ease(EaseType.EaseOutSine));
    }

    public void Close()
    {
        // Both tweens start from the current position, so a Close followed by a Show always ends
        // exactly at startPos.
        HOTween.To(transform, 0.3f, new TweenParms().Prop("position", this.startPos + new Vector3(0, 2, 0)).Ease(EaseType.EaseInSine));
    }
}
