/*
 * Lights up the equipment-shop entry once lastLevel is cleared, and dims it otherwise. Start runs
 * on the first frame and again 0.01 seconds after the difficulty panel closes, so the state is
 * re-checked.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;


public class EquipShopButton : MonoBehaviour
{

    public LevelButton lastLevel;
    public Transform glow;
    public Image image1;
    void OnEnable()
    {
        MenuManager._difficulty += Handle_difficulty;
    }

    void Handle_difficulty(bool isOpen)
    {
        if (!isOpen)
        {
            // Deferring by 0.01 seconds lets the re-check run after the close has been handled.
            Invoke("Start", 0.01f);
        }
    }

    void OnDisable()
    {
        MenuManager._difficulty -= Handle_difficulty;
    }

    void Start()
    {
        // With no lastLevel assigned, nothing changes.
        if (lastLevel)
        {
            if (lastLevel.infos.IsClear())
            {
                Color color = Color.white;
                color.a = 1;
                GetComponent<Image>().color = color;
                glow.gameObject.SetActive(true);
                glow.transform.localScale = Vector3.one * 1.2f;
                // Killing any earlier glow tween keeps repeated runs from stacking tweens. The new
                // tween loops forever, yoyoing from 1.2 to 1.5 scale over one second.
                HOTween.Kill(glow);
                HOTween.To(glow, 1, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Loops(-1, LoopType.Yoyo));

                GetComponent<Button>().enabled = true;
            }
            else
            {
                Color color = Color.white;
                color.a = .5f;
                GetComponent<Image>().color = color;
                glow.gameObject.SetActive(false);
                // When the tutorial is cancelled, a not-cleared button keeps its current enabled
                // state, so it can still be clicked.
                if (!SlashTools.cancelTutorial)
                {
                    GetComponent<Button>().enabled = false;
                }
            }

        }


    }

}
