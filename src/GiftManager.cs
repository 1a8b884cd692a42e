/*
 * Runs the tabbed gift panel. Each GiftContent ties a tab's buttons, content panel, scroll area
 * and tip marker to a GiftId. On enable, every tab's tip is refreshed from that gift's static
 * hasCanReceive check, and the panel opens the first tab with something to claim, or tab 4 if none
 * has. It also listens for GiftTips events to refresh tips for given ids. Static helpers set a
 * claim button group to one status and grant every item of a pay package. setTabAndPostion lets
 * other panels open a chosen tab at a chosen scroll height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GiftContent
{
    //需要改变的图片对象
    public GameObject selectButton;
    public GameObject unselectButton;
    //相应的标题名称
    public string name;
    /// <summary>
    /// 显示的内容面板
    /// </summary>
    public GameObject content;
    //可以滚动的区域
    public RectTransform scrollContent;

    /// <summary>
    /// Marker shown while this tab's gift can be claimed.
    /// </summary>
    public GameObject tips;

    /// <summary>
    /// Picks which gift's hasCanReceive check showTips uses for this tab.
    /// </summary>
    public GiftId giftId;
}

public class GiftManager : MonoBehaviour {

    public GiftContent[] giftContents;
    public Text title;
    /// <summary>
    /// -1 means no tab has been selected yet, so selectGiftContent has nothing to deselect.
    /// </summary>
    private int curSelect = -1;
	/// <summary>
	/// Tab opened when no gift has anything to claim; giftContents must have at least five entries.
	/// </summary>
	private int defaultSelectIndex = 4;

    void Start () {

    }

    private void initPanel()
    {
        //刷新获得当前时间
        DataRead.getInstance().getOtherDataManager().timeData.networkCheck();
		// Example: with tips on tabs 1 and 2, tab 1 is chosen, since later matches no longer equal
		// the default. With no tips, tab 4 opens.
		int selectContentIndex = defaultSelectIndex;
        for (int i =0; i < giftContents.Length; i++)
        {
            GiftContent item = giftContents[i];
            item.content.SetActive(false);
            item.unselectButton.SetActive(true);
            item.selectButton.SetActive(false);
            //我们尽量把调用方法分开来写，方便以后增加礼包的拓展
            bool hasTips = showTips(item.tips, item.giftId);
            if (hasTips && selectContentIndex == defaultSelectIndex)
            {
                selectContentIndex = i;
            }
        }
        selectGiftContent(selectContentIndex);
    }

    private bool showTips(GameObject tips,GiftId giftId)
    {
        // Each case sets the tip from the matching gift's check and returns the same value. An id
        // with no case returns false and leaves the tip as it is.
        bool canReceive;
        switch (giftId)
        {
            case GiftId.FirstRecharge:
                if (FirstRechargeGift.hasCanReceive())
                {
                    tips.SetActive(true);
                    canReceive = true;
                }
                else
                {
                    tips.SetActive(false);
                    canReceive = false;
                }
                return canReceive;
            case GiftId.Login:
                if (LoginGift.hasCanReceive())
				{
                    tips.SetActive(true);
                    canReceive = true;
                }
                else
				{
                    tips.SetActive(false);
                    canReceive = false;
                }
                return canReceive;
            case GiftId.MonthCard:
                if (MonthCard.hasCanReceive())
				{
                    tips.SetActive(true);
                    canReceive = true;
                }
                else
				{
                    tips.SetActive(false);
                    canReceive = false;
                }
                return canReceive;
            case GiftId.NewPlayer:
                if (NewPlayerGift.hasCanReceive())
				{
                    tips.SetActive(true);
                    canReceive = true;
                }
                else
				{
                    tips.SetActive(false);
                    canReceive = false;
                }
                return canReceive;
            case GiftId.TotalRecharge:
                if (TotalRecharge.hasCanReceive())
				{
                    tips.SetActive(true);
                    canReceive = true;
                }
                else
				{
                    tips.SetActive(false);
                    canReceive = false;
                }
                return canReceive;
            default:
                return false;
        }
    }

    void OnEnable()
    {
        initPanel();
        GiftTips._checkGiftTipsHanlder += checkGiftTipsHanlder;
    }

    void OnDisable()
    {
        GiftTips._checkGiftTipsHanlder -= checkGiftTipsHanlder;
    }

    /// <summary>
    /// Deselects the previous tab before selecting the new one. An index outside giftContents
    /// throws.
    /// </summary>
    public void selectGiftContent(int index)
    {
        if(curSelect != -1)
        {
            GiftContent lastSelect = giftContents[curSelect];

            lastSelect.content.SetActive(false);
            lastSelect.unselectButton.SetActive(true);
            lastSelect.selectButton.SetActive(false);

        }

        GiftContent selected = giftContents[index];

        selected.content.SetActive(true);
        selected.unselectButton.SetActive(false);
        selected.selectButton.SetActive(true);

        title.text = selected.name;
        curSelect = index;
    }

    public void close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows exactly one of the four state objects for the given status. specialButton is optional
    /// and is hidden unless the status is SpecialButton. Any other status changes nothing.
    /// </summary>
    public static void setGiftButtonGroup(GiftButtonGroup group,GiftStatus status)
    {
        if(status == GiftStatus.CantReceive)
        {
            group.cantReceive.SetActive(true);
            group.canReceive.SetActive(false);
            group.hasReceive.SetActive(false);

            if(group.specialButton!=null)
            {
                group.specialButton.SetActive(false);
            }
        }else if(status == GiftStatus.CanReceive)
        {
            group.cantReceive.SetActive(false);
            group.canReceive.SetActive(true);
            group.hasReceive.SetActive(false);
            if (group.specialButton != null)
            {
                group.specialButton.SetActive(false);
            }
        }
        else if(status == GiftStatus.HasReveice)
        {
            group.cantReceive.SetActive(false);
            group.canReceive.SetActive(false);
            group.hasReceive.SetActive(true);
            if (group.specialButton != null)
            {
                group.specialButton.SetActive(false);
            }
        }else if(status == GiftStatus.SpecialButton)
        {
            group.cantReceive.SetActive(false);
            group.canReceive.SetActive(false);
            group.hasReceive.SetActive(false);
            if (group.specialButton != null)
            {
                group.specialButton.SetActive(true);
            }
        }
    }

    public static void receiveGift(GiftId id,int index)
    {
        // Looks up the package list by the gift id's integer value and the index, then adds each
        // entry's item type, id and count as a resource.
        List<PayPackageData> datas = DataRead.getInstance().getPayPackageDataManager().getPayPackageList((int)id, index);

        foreach (PayPackageData item in datas)
        {
            DataRead.getInstance().AddResource(item.itemType, item.itemId, item.num);
        }
    }

    public void gotoBuy()
    {
        // Hides the gift panel while the store is open. The callback passed to the store shows it
        // again.
        gameObject.SetActive(false);
        MenuManager.OnStore(true,true,()=> { gameObject.SetActive(true); });
        AudioManager.OnAudioPlay("Button01", 1f, 1f, false, 0f);
    }

    public void checkGiftTipsHanlder(List<GiftId> giftIds)
    {
        // Every tab whose GiftId appears in the list has its tip re-checked; all other tabs keep
        // their tip.
        foreach (var item in giftContents)
        {
            foreach (var id in giftIds)
            {
                if(item.giftId == id)
                {
                    showTips(item.tips, item.giftId);
                }
            }
        }
    }

    /// <summary>
    /// y becomes the anchored y of the scroll content, but only for tabs 3 and 4. Other tabs are
    /// selected without scrolling.
    /// </summary>
    public void setTabAndPostion(int index,int y)
    {
        selectGiftContent(index);
        GiftContent selected = giftContents[curSelect];
        //设置内容
        if(index==4||index == 3)
        {
            selected.scrollContent.anchoredPosition = new Vector2(selected.scrollContent.anchoredPosition.x, y);
        }
            
    }
}
