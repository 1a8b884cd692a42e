/*
 * Shows or hides the Infinity and Xunbao help panels when SmallTipsManager raises _showHelpGroup,
 * and gives each panel its own close method for buttons.
 */
using UnityEngine;

public class HelpTips : MonoBehaviour {

    public GameObject InfinityHelp;
    public GameObject XunbaoHelp;

    void OnEnable()
    {
        SmallTipsManager._showHelpGroup += Handle_showHelpTips;
    }

    void OnDisable()
    {
        SmallTipsManager._showHelpGroup -= Handle_showHelpTips;
    }

    void Handle_showHelpTips(HelpType _type, bool isOpen)
    {
        // Other HelpType values are ignored. For a matching type, the panel simply follows isOpen.
        if (_type == HelpType.Infinity)
        {
            if (isOpen)
            {
                InfinityHelp.SetActive(true);
            }
            else
            {
                InfinityHelp.SetActive(false);
            }
        }
        else if(_type == HelpType.Xunbao)
        {
            if (isOpen)
            {
                XunbaoHelp.SetActive(true);
            }
            else
            {
                XunbaoHelp.SetActive(false);
            }
        }
    }

    public void closeInfinityHelp()
    {
       InfinityHelp.SetActive(false);
    }

    public void closeXunbaoyHelp()
    {
        XunbaoHelp.SetActive(false);
    }
}
