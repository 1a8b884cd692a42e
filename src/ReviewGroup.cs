/*
 * Review request popup that starts inactive. OK stores a flag in TactilePlayerData, opens the
 * store page with Application.OpenURL and then closes the same way Cancel does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviewGroup : MonoBehaviour {

    public GameObject group;
    public Image backGround;
    public int targetLevel; 
    void Awake()
    {
        gameObject.SetActive(false);
    }
	/// <summary>
    /// 采纳
    /// </summary>
	public void OkButton()
	{
        // The value 1 is stored before the page is opened.
        TactilePlayerData.SetInt("HasReviewButtonClikc" ,1);
        Application.OpenURL("https://itunes.apple.com/cn/app/xiao-xiao-ying-xiong-chuan/id000000000?mt=8");
        CancelButton();
	}
    /// <summary>
    /// 取消
    /// </summary>
    public void CancelButton()
    {
        // Only the group is hidden and the background faded; the component's own object stays
        // active.
        group.SetActive(false);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
    }

}
