/*
 * Controls the upgrade panel's visibility and its help overlay. While enabled, it listens to
 * static InvertroyManager and MenuManager events. Opening slides this panel and the inventory
 * group to their local origin and fades the backdrop in. Closing slides them back to the world
 * positions saved in Start, then hides the inventory group. The how-to overlay opens on its own
 * the first time, tracked by the HowToUpgrade value in TactilePlayerData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;

public class UpgradeGroup : MonoBehaviour
{
    public GameObject upgradeButton;
    public GameObject resetButton;
    public GameObject finishedButton;
    public GameObject closeButton;
    public GameObject threeGearsText;
    public GameObject upgradeTipText;
    public GameObject finishedTipText;
    public Text priceText;

    /// <summary>
    /// World positions saved in Start; the close tween returns the panel and inventory group to
    /// them.
    /// </summary>
    Vector3 startPos;
    public List<GameObject> upgradeSlots;
    public List<Vector3> slotStartPoses;
    public ParticleSystem effect;

    public GameObject inventroyGroup;
    Vector3 inventroyStartPos;
    public Image backGround;
    public Image backGround02;
    int upgradePrice;
    public GameObject upgradeInfoGroup;
    public Text upgradeInfos;
    public Text upgradeNameText;
    public GameObject gearInfoGroup;
    public Text gearInfos;
    public Text gearNameText;
    public Color[] nameColors;
    public GameObject howToUpgrade;

    public GameObject coinIcon;
    public GameObject keyIcon;

    void Awake()
    {
        // The buttons and info groups start hidden; Handle_showResetButton shows the reset button
        // and info groups again.
        upgradeButton.SetActive(false);
        resetButton.SetActive(false);
        upgradeInfoGroup.SetActive(false);
        gearInfoGroup.SetActive(false);
    }

	// Use this for initialization
	void Start ()
    {
        startPos = transform.position;
        inventroyStartPos = inventroyGroup.transform.position;
	}
    #region buttonClicks
    public void ResetButton()
    {
        // Returns the panel to its idle prompt: info groups and tips hidden, and the three-gears
        // text shown.
        resetButton.SetActive(false);
        AudioManager.OnAudioPlay("Button01");

        upgradeInfoGroup.SetActive(false);
        gearInfoGroup.SetActive(false);
        threeGearsText.SetActive(true);

        upgradeTipText.SetActive(false);
        finishedTipText.SetActive(false);
    }

    public void UpgradeButton()
    {
    }

    public void CloseButton()
    {
    }

    public void HowToCloseButton()
    {
        howToUpgrade.SetActive(false);
        // A target alpha of 0 also deactivates the overlay backdrop after its 0.15 s fade.
        StartCoroutine(SlashTools.BackGroundSwitch(backGround02, 0.0f));
    }

    public void HowToButton()
    {
        howToUpgrade.SetActive(true);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround02, 0.75f));
    }
    #endregion

    #region event handling

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so they stay attached only while this
        // panel is active.
        InvertroyManager._canUpgrade += Handle_canUpgrade;
        InvertroyManager._resetUpgrade += Handle_resetUpgrade;
        InvertroyManager._showResetButton += Handle_showResetButton;
        MenuManager._showUpgrade += Handle_showUpgrade;
    }

    void Handle_showUpgrade(bool isOpen)
    {
        if (isOpen)
        {
            inventroyGroup.SetActive(true);
            // Opening tweens localPosition to zero in 0.2 s, while closing tweens the world
            // position back to the saved starts.
            Holoville.HOTween.HOTween.To(transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutSine));
            Holoville.HOTween.HOTween.To(inventroyGroup.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutSine));
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.75f));

            // A stored 0 means the guide has never been shown; it is shown once and the value is
            // set to 1.
            if (TactilePlayerData.GetInt("HowToUpgrade") == 0)
            {
                howToUpgrade.SetActive(true);
                StartCoroutine(SlashTools.BackGroundSwitch(backGround02, 0.75f));
                TactilePlayerData.SetInt("HowToUpgrade", 1);
            }

        }
        else
        {
            Holoville.HOTween.HOTween.To(transform, 0.2f, new TweenParms().Prop("position", startPos).Ease(EaseType.EaseInSine));
            // The inventory group is deactivated only when its slide-out finishes.
            Holoville.HOTween.HOTween.To(inventroyGroup.transform, 0.2f, new TweenParms().Prop("position", inventroyStartPos).Ease(EaseType.EaseInSine).OnStepComplete(DisableInventroyGroup));
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.0f));
        }
    }

    void Handle_showResetButton()
    {
        resetButton.SetActive(true);
        upgradeInfoGroup.SetActive(true);
        gearInfoGroup.SetActive(true);
        
        GetGearInfos();
    }

    void Handle_resetUpgrade()
    {
        upgradeButton.SetActive(false);
    }

    void Handle_canUpgrade(int price)
    {
    }
    #endregion

    void OnDisable()
    {
        // Removes exactly the handlers that OnEnable added.
        InvertroyManager._canUpgrade -= Handle_canUpgrade;
        InvertroyManager._resetUpgrade -= Handle_resetUpgrade;
        InvertroyManager._showResetButton -= Handle_showResetButton;
        MenuManager._showUpgrade -= Handle_showUpgrade;
    }

    IEnumerator UpgradeAnimation() 
    {
        yield return new WaitForSeconds(0.3f);
    }

    public void FinishedButton() 
    {
    }

    void DisableInventroyGroup()
    {
        inventroyGroup.SetActive(false);
    }

    void GetGearInfos() 
    {
    }
}
