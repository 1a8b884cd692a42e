/*
 * Settings popup that opens and closes on the menu's settings event and sends slider values to
 * AudioManager. Its buttons reload scenes or open the store page. Its two sub-panels change the
 * head icon and the name. A head choice stays in curSelectHead until submitNewHead saves it, and a
 * new name is saved locally only after the server call succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
public class SettingGroup : MonoBehaviour {

    public Image backGround;
    public float test;
    public Slider musicSlider;
    public Slider sfxSlider;
    public GameObject group;

	// Use this for initialization
	void Start () {
        // The name, combat power and level texts are filled only here at Start; only the name text
        // is updated later, by submitNewName.
        group.SetActive(false);
        changeHead.SetActive(false);
        changeName.SetActive(false);
        // Sliders start from AudioManager's stored volumes so that they match the current
        // settings.
        musicSlider.value = AudioManager.musicVolume;
        sfxSlider.value = AudioManager.audioVolume;
        inputShow.text = PlayerData.user.name;
        powerText.text = CombatPowerManager.GetCombatPower() + "";
        levelText.text = TeamLevelManager.getTeamLevel() + "";
	}

    public GameObject changeHead;
    public GameObject changeName;
    public Text inputName;
    public Text defaultInputName;
    public InputField inputField;
    public Text inputShow;
    public Text powerText;
    public Text levelText;
    public GameObject archerLight;
    public GameObject assassinLight;
    public GameObject warriroLight;
    public GameObject magicLight;
    public GameObject headBg;
    /// <summary>
    /// Holds one of "warrior", "assassin", "magic" or "archer". It is loaded from PlayerData when
    /// the head panel opens and changed by the set*Head buttons.
    /// </summary>
    private string curSelectHead;

    void OnEnable()
    {
        MenuManager._settings += Handle_settings;
    }

    void Handle_settings(bool isOpen)
    {
        if (isOpen)
        {
            // Each opening closes both sub-panels and reloads headBg from the saved head.
            group.SetActive(true);
            changeHead.SetActive(false);
            changeName.SetActive(false);

            SlashTools.SetSprite(headBg.GetComponent<Image>(), getHeadBgImageName());
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.75f));

        }
		else
		{
            group.SetActive(false);
            changeHead.SetActive(false);
            changeName.SetActive(false);

			StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
		}
    }

    void OnDisable()
    {
        MenuManager._settings -= Handle_settings;
    }
    #region 按钮点击方法
    public void CloseButton()
    {
        MenuManager.OnSettings(false);
        AudioManager.OnAudioPlay("Button01", 1, 1, false, 0);
    }

    public void MusicSlider()
    {
        // The change is reported first, and then the value is stored in AudioManager.musicVolume.
        AudioManager.OnMusicVolumeChange(musicSlider.value);
        AudioManager.musicVolume = musicSlider.value;
    }
    public void SfxSlider()
    {
        AudioManager.audioVolume = sfxSlider.value;
        // Plays this object's own AudioSource at the new volume as a preview, so that component
        // must sit on the same object.
        GetComponent<AudioSource>().volume = sfxSlider.value;
        GetComponent<AudioSource>().Play();
    }

    public void RestartButton()
    {
        LoadingManager.LoadingLevel("Level");
        // The scene load is requested first; the level's coin reward is cleared afterwards.
        Manager.levelInfo.coinsReward = Vector2.zero;
    }

    /// <summary>
    /// 回到主界面
    /// </summary>
    public void MenuButton()
    {
        LoadingManager.LoadingLevel("Menu");
    }

    /// <summary>
    /// 跳转到评论界面
    /// </summary>
    public void ReviewButton()
    {
        Application.OpenURL("https://itunes.apple.com/cn/app/xiao-xiao-ying-xiong-chuan/id000000000?mt=8");
    }
    #endregion

    #region  更换昵称
    /// <summary>
    /// 打开更换昵称面板
    /// </summary>
    public void openChangeNamePanel()
    {
        // All three name fields are seeded with the current name so that the panel opens showing
        // it.
        changeName.SetActive(true);
        inputName.text = PlayerData.user.name;
        defaultInputName.text = PlayerData.user.name;
        inputField.text = PlayerData.user.name;
    }

    #endregion
    
    #region  更换头像
    public void openChangeHeadPanel()
    {
        changeHead.SetActive(true);
        // All highlights are cleared first; a stored head that matches none of the four strings
        // leaves none lit.
        archerLight.SetActive(false);
        assassinLight.SetActive(false);
        warriroLight.SetActive(false);
        magicLight.SetActive(false);
        curSelectHead = PlayerData.getPlayerHead();
        if (curSelectHead == "warrior")
        {
            warriroLight.SetActive(true);
        }
        else if (curSelectHead == "assassin")
        {
            assassinLight.SetActive(true);
        }
        else if (curSelectHead == "magic")
        {
            magicLight.SetActive(true);
        }
        else if (curSelectHead == "archer")
        {
            archerLight.SetActive(true);
        }
    }
    
    public void closeChangeHeadPanel()
    {
        // Reloading from the saved head means that closing without submitting puts the old head
        // back in the background.
        SlashTools.SetSprite(headBg.GetComponent<Image>(), getHeadBgImageName());
        changeHead.SetActive(false);
    }

    public void closeChangeNamePanel()
    {
        changeName.SetActive(false);
    }

    /// <summary>
    /// 保存选中的头像
    /// </summary>
    public void submitNewHead()
    {
        // Saved first, because closeChangeHeadPanel reads the saved head to set the background;
        // CombatGroup is notified last.
        PlayerData.setPlayerHead(curSelectHead);
        closeChangeHeadPanel();
        CombatGroup.OnChangeHeadIcon();
    }
    public void setWarriorHead()
    {
        archerLight.SetActive(false);
        assassinLight.SetActive(false);
        warriroLight.SetActive(true);
        magicLight.SetActive(false);
        curSelectHead = "warrior";
    }

    public void setArcherHead()
    {
        archerLight.SetActive(true);
        assassinLight.SetActive(false);
        warriroLight.SetActive(false);
        magicLight.SetActive(false);
        curSelectHead = "archer";
    }

    public void setAssassionHead()
    {
        archerLight.SetActive(false);
        assassinLight.SetActive(true);
        warriroLight.SetActive(false);
        magicLight.SetActive(false);
        curSelectHead = "assassin";
    }

    public void setMagicHead()
    {
        archerLight.SetActive(false);
        assassinLight.SetActive(false);
        warriroLight.SetActive(false);
        magicLight.SetActive(true);
        curSelectHead = "magic";
    }
    
    #endregion

    public void submitNewName()
    {
        Debug.Log("inputName.text:" +inputName.text);
        // inputName.text is read again inside the callback, and the name is stored only when the
        // request returns without an error; on error the panel simply stays open.
        HttpData.instance.changeNewName(inputName.text, www =>
        {
            if (www.error == null)
            {
                PlayerData.setPlayerName(inputName.text);
                inputShow.text = PlayerData.user.name;
                closeChangeNamePanel();
            }
        });
    }

    private string getHeadBgImageName()
    {
        string headType = PlayerData.getPlayerHead();
        // Maps the saved head string to a sprite name, e.g. "magic" to "Mage_head". Any other
        // value falls back to "Warrior_head".
        switch (headType)
        {
            case "warrior":
                return "Warrior_head";
            case "assassin":
                return "Assassin_head";
            case "magic":
                return "Mage_head";
            case "archer":
                return "Archer_head";
            default :
                return "Warrior_head";
        }
    }
    
}
