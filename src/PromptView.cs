/*
 * Lets any code open a modal prompt through the static promptTo. The call goes through a private
 * static event to every enabled PromptView. Each view fills the title, description and button
 * texts, and shows one or two buttons. It then stores the callback and its data, and calls the
 * callback with true or false on the matching button. With no view enabled, promptTo only shows
 * the small-tip camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptView : MonoBehaviour {


    /// <summary>
    /// isSure is true from the sure button and false from the cancel button; data is whatever was
    /// passed as callBackData.
    /// </summary>
    public delegate void promptCallBack(bool isSure, object data = null);
    delegate void prompt(string titleStr, string desStr, string sureStr, string canelStr = null, promptCallBack callBack = null, object callBackData = null);
    
    /// <summary>
    /// Static, so every enabled instance subscribes its prompWork through it, and all subscribed
    /// instances show the same prompt.
    /// </summary>
    static event prompt _prompt;
    public Text titleTxt;
    public Text desText;
    public Text canelText;
    public Text sureText;
    public Button sureButton;
    public Button canelButton;
    public GameObject viewBg;
    public GameObject group;

    promptCallBack _promptCallBack;
    object _callBackData;
    Vector3 _sureStartPos;
    Vector3 _canelStartPos;

    public static void promptTo(string titleStr, string desStr, string sureStr, string canelStr = null, promptCallBack callBack = null, object callBackData = null)
    {
        // The camera is shown even when no view is subscribed.
        UIController.Instance.showSmallTipCamera();// 显示小提示摄像机
        if (_prompt != null)
        {
            _prompt(titleStr, desStr, sureStr, canelStr, callBack, callBackData);
        }
    }

    void Awake()
    {
        group.SetActive(false);
        viewBg.SetActive(false);
        // Recorded once so that a two-button prompt can restore the positions after a one-button
        // prompt has moved the sure button.
        _sureStartPos = sureButton.transform.localPosition;
        _canelStartPos = canelButton.transform.localPosition;
    }
    void prompWork(string titleStr, string desStr, string sureStr, string canelStr = null, promptCallBack callBack = null, object callBackData = null)
    {
        group.SetActive(true);

        titleTxt.text = titleStr;
        desText.text = desStr;
        sureText.text = sureStr;

        // A null cancel text means one button centred at the midpoint. For example, sure at
        // (-100,0,0) and cancel at (100,0,0) put it at (0,0,0). An empty string still gives two
        // buttons.
        if (canelStr != null)
        {
            canelText.text = canelStr;

            sureButton.transform.localPosition = _sureStartPos;
            canelButton.transform.localPosition = _canelStartPos;
            sureButton.gameObject.SetActive(true);
            canelButton.gameObject.SetActive(true);
        }
        else
        {
            sureButton.transform.localPosition = (_sureStartPos + _canelStartPos) / 2;
            sureButton.gameObject.SetActive(true);
            canelButton.gameObject.SetActive(false);
        }

        // These overwrite the previous values, so a new prompt before a click replaces the old
        // callback, and the old one is never called.
        _promptCallBack = callBack;
        _callBackData = callBackData;

        //不确定以前组件有没有打开
        gameObject.SetActive(true);
        viewBg.SetActive(true);
    }

    void OnEnable()
    {
        _prompt += prompWork;
    }

    public void sureClick()
    {
        // Hiding happens before the callback, so a callback that opens another prompt leaves that
        // new prompt visible.
        group.SetActive(false);
        viewBg.SetActive(false);

        if (_promptCallBack != null)
        {
            _promptCallBack(true, _callBackData);
        }
    }

    public void canelClick()
    {
        group.SetActive(false);
        viewBg.SetActive(false);
        if (_promptCallBack != null)
        {
            _promptCallBack(false, _callBackData);
        }
    }



    void OnDisable()
    {
        _prompt -= prompWork;
    }
    
}
