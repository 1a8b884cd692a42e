/*
 * Plays the splash logo: it fades in from alpha 0 over 0.5 s, starts fading out at 1.5 s, and the
 * Start scene loads when that 0.5 s fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class LogoSence : MonoBehaviour
{
    public Image logo;

    void Awake()
    {
        Color color = Color.white;
        // Alpha is zeroed first so the fade-in starts from an invisible logo.
        color.a = 0;
        logo.color = color;
        color.a = 1;
        Holoville.HOTween.HOTween.To(logo, 0.5f, "color", color);

        Invoke("Disapear", 1.5f);
    }

    void Disapear()
    {
        Color color = Color.white;
        color.a = 0;
        Holoville.HOTween.HOTween.To(logo, 0.5f, new TweenParms().Prop("color", color).OnStepComplete(LoadNextSence));
    }

    void LoadNextSence()
    {
        Application.LoadLevel("Start");
    }
}
