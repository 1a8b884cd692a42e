/*
 * Drives a fill bar: SetValue tweens the image fill to the new value, and the glow made in Awake
 * from the FX prefab bursts in with a sound when the bar becomes full and is hidden again when it
 * empties.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class SpSlider : MonoBehaviour {
    
    public Image slider1;


    public GameObject glowEffect;
 
 
    #region 初始化
    private void Awake()
    {
        GameObject glowPrefab = Resources.Load<GameObject>("FX/SkillGlowEffect");
        glowEffect = GameObject.Instantiate(glowPrefab);
        glowEffect.transform.SetParent(this.transform);
        glowEffect.transform.position = this.transform.position;
        glowEffect.transform.localScale = Vector3.one;
        glowEffect.SetActive(false);
    }
    #endregion
    public void SetValue(float value)
    {
        if (slider1)
        {
            HOTween.To(slider1, 0.2f, "fillAmount", value);
            if (glowEffect)
            {
                // The activeSelf check plays the burst once per fill, so repeated full values
                // leave the glow alone. Earlier scale tweens are killed, then the glow shrinks
                // from 3.5 times to normal size over 0.35 seconds.
                if (value >= 1 && !glowEffect.activeSelf)
                {
                    glowEffect.SetActive(true);
                    HOTween.Kill(glowEffect.transform);
                    glowEffect.transform.localScale = Vector3.one * 3.5f;
                    HOTween.To(glowEffect.transform, 0.35f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInSine));
                    AudioManager.OnAudioPlay("StarShine", 0.75f, 1.5f);
                }
                // Any value at or below 0 hides the glow, ready for the next burst.
                if (value <= 0)
                {
                    glowEffect.SetActive(false);
                }
            }
        }
    }


   
}
