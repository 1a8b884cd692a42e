/*
 * Overwrites the Text on this GameObject with localized strings in Start, unless
 * SlashTools.cancelLocalization is set; MySettings.Awake copies that flag in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("SlashTool/Global/FontSwitch")]
public class FontSwitch : MonoBehaviour {

    public bool disable;
    public List<MyLanguages> languages;
    Text text;

    void Awake() {
        text = GetComponent<Text>();
    }

    void Start () {
        if (!SlashTools.cancelLocalization)
        {
            // Each entry overwrites the text in turn, so with several entries the last one's
            // string and size remain; entries without enableTest also switch the font to the
            // Resources asset Font/Chinese first.
            for (int i = 0; i < languages.Count; i++) {
                if (languages[i].enableTest == false) {
                    text.font = Resources.Load<Font>("Font/Chinese");
                    text = languages[i].GetText(text);
                } else {
                    text = languages[i].GetText(text);
                }
            }
        }
    }
}
