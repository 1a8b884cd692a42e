/*
 * Static event hub for the character scroller: ScrollView calls the On methods, and any number of
 * listeners subscribe to the matching events. Each On method checks for subscribers first, so
 * raising an event with no listeners does nothing.
 */
using UnityEngine;

public class ScrollViewManager : MonoBehaviour
{
    public delegate void ScrollStart();
    public static event ScrollStart _scrollStart;
    public static void OnScrollStart()
    {
        if (_scrollStart != null)
        {
            _scrollStart();
        }
    }

    public delegate void ScrollFinished (ScrollInfos infos);
    public static event ScrollFinished _scrollFinished;
    public static void OnScrollFinished(ScrollInfos infos)
    {
        if (_scrollFinished != null)
        {
            _scrollFinished(infos);
        }
    }

    public delegate void MoveRightHandler();
    public static event MoveRightHandler _moveRight;
    public static void OnMoveRight()
    {
        if (_moveRight != null)
        {
            _moveRight();
        }
    }

    public delegate void MoveLeftHandler();
    public static event MoveLeftHandler _moveLeft;
    public static void OnMoveLeft()
    {
        if (_moveLeft != null)
        {
            _moveLeft();
        }
    }
}

/// <summary>
/// Payload for scroll-finished; name is always set, while player is filled only by showCurPlayer.
/// </summary>
public class ScrollInfos
{
    public string name;
    //目前只有选择人物时需要BUFF
    public Players player;
}
