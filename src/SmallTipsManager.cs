/*
 * Lets any code ask for a pop-up without holding a reference to the view that draws it: views
 * subscribe to these static events, and callers raise them through the On methods. Because the
 * events are static, a destroyed listener stays subscribed unless it removes its handler.
 */
using UnityEngine;

/// <summary>
/// Static events of the small pop-ups: the not-enough dialog, short tips, item info tooltips and
/// the help group. Each raiser does nothing without subscribers.
/// </summary>
public static class SmallTipsManager
{
    public delegate void ShowNotEnoughHandler(ResourceType type, bool isOpen);
    public delegate void ShowSmallTipHandler(SmallTipType type);
    public delegate void ShowItemInfoTipsHandler(Vector3 pos, MyEquip equip, Vector3 cameraPos);
    public delegate void CloseItemInfoTipsHandler();
    public delegate void ShowHelpGroupHandler(HelpType type, bool isOpen);

    public static event ShowNotEnoughHandler _showNotEnough;
    public static event ShowSmallTipHandler _showSmallTip;
    public static event ShowItemInfoTipsHandler _showItemInfoTips;
    public static event CloseItemInfoTipsHandler _closeItemInfoTips;
    public static event ShowHelpGroupHandler _showHelpGroup;

    /// <summary>
    /// A false isOpen is passed on for listeners to close the dialog; Gold and Coins arrive as one
    /// value, since ResourceType gives them the same number.
    /// </summary>
    public static void OnShowNotEnoughGroup(ResourceType type, bool isOpen)
    {
        // Invoking an event with no handlers throws NullReferenceException, which is why each
        // raiser checks first.
        if (_showNotEnough != null)
        {
            _showNotEnough(type, isOpen);
        }
    }

    public static void OnShowSmallTip(SmallTipType type)
    {
        if (_showSmallTip != null)
        {
            _showSmallTip(type);
        }
    }

    public static void OnShowItemInfoTips(Vector3 pos, MyEquip equip, Vector3 cameraPos)
    {
        if (_showItemInfoTips != null)
        {
            _showItemInfoTips(pos, equip, cameraPos);
        }
    }

    public static void OnCloseItemInfoTips()
    {
        if (_closeItemInfoTips != null)
        {
            _closeItemInfoTips();
        }
    }

    public static void OnShowHelpGroup(HelpType type, bool isOpen)
    {
        if (_showHelpGroup != null)
        {
            _showHelpGroup(type, isOpen);
        }
    }
}
