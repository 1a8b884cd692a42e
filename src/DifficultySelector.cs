/*
 * Runs the difficulty picker panel. When MenuManager raises _difficulty, it fades the backdrop in,
 * shows the team level and gates the harder buttons by team level, or fades the backdrop out when
 * closing; in both cases it then shows or hides the group. Each difficulty button stores its level
 * in Manager.difficultyLevel, swaps the difficulty icon, plays a click sound and asks MenuManager
 * to close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultySelector : MonoBehaviour {

	public bool enableTest;
    public GameObject group;
    public Image backGround;
    public Image difficultyIcon;
    public Text teamLevelText;

    public Button hardButton1;
    public Button hardButton2;

    public GameObject lock1;
    public GameObject lock2;

    public GameObject tip1;
    public GameObject tip2;

    void Awake()
    {     
    }

    void OnEnable()
    {
        MenuManager._difficulty +=Handle_difficulty;
        MenuManager._openLevel += Handle_openLevel;
    }

    void Handle_openLevel ()
    {
        if (Manager.TargetLevel > GuideLevel.Level_05)
        {
            return;
        }
    }

    void Handle_difficulty (bool isOpen)
    {

        if (isOpen)
        {
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.75f));

			// The label reads "Team level " followed by the number.
			teamLevelText.text = "队伍等级 "+TeamLevelManager.teamLevel;

			int tLevel = TeamLevelManager.teamLevel;

			// With enableTest set, the gating is skipped and the buttons, locks and tips keep
			// whatever state they already had.
			if(!enableTest){
				// Example: team level 30 enables hardButton1 and hides lock1, but level 45 is
				// needed for hardButton2, so lock2 and tip2 stay visible.
				if(tLevel >= 20){
					// Turning off the Button component leaves the button on screen but stops it
					// from reacting to clicks.
					hardButton1.enabled = true;
					lock1.SetActive(false);
				}else{
					hardButton1.enabled = false;
					lock1.SetActive(true);
				}

				if(tLevel >= 45){
					hardButton2.enabled = true;
					lock2.SetActive(false);
				}else{
					hardButton2.enabled = false;
					lock2.SetActive(true);
				}

				// Tips copy the lock states, so they must be set after both locks.
				tip1.SetActive(lock1.activeSelf);
				tip2.SetActive(lock2.activeSelf);
			}
        }
        else
        {
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0f));
        }


        // Runs after the backdrop coroutine has started, so the fade and the group change begin in
        // the same frame.
        group.SetActive(isOpen);

    }

    void OnDisable()
    {
        MenuManager._difficulty-= Handle_difficulty;
        MenuManager._openLevel-=Handle_openLevel;
    }

    public void NormalButton()
    {
        Manager.difficultyLevel=0;
        MenuManager.OnDifficulty(false);
        SlashTools.SetSprite(difficultyIcon, "Easy");
        AudioManager.OnAudioPlay("CharacterButton",0.75f,2f,false,0f);
    }

    public void Hard1Button()
    {
        Manager.difficultyLevel=1;
        SlashTools.SetSprite(difficultyIcon, "Normal");
        MenuManager.OnDifficulty(false);
        AudioManager.OnAudioPlay("CharacterButton",0.75f,2f,false,0f);
    }

    public void Hard2Button()
    {
        Manager.difficultyLevel=2;
        SlashTools.SetSprite(difficultyIcon, "Hard");
        MenuManager.OnDifficulty(false);
        AudioManager.OnAudioPlay("CharacterButton",0.75f,2f,false,0f);
    }

    public void Hard3Button()
    {
        // Level 3 has no team-level gate anywhere in this class.
        Manager.difficultyLevel=3;
        SlashTools.SetSprite(difficultyIcon, "Hard1");
        MenuManager.OnDifficulty(false);
        AudioManager.OnAudioPlay("CharacterButton",0.75f,2f,false,0f);
    }

    public void CloseButton()
    {
        MenuManager.OnDifficulty(false);
        AudioManager.OnAudioPlay("Button01", 1f, 1f, false, 0f);
    }
}
