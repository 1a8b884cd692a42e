/*
 * Positions an item-info panel beside a target and fills it through the EquipDisplayer on the same
 * object. It answers show and close events from both InvertroyManager and SmallTipsManager,
 * subscribing on enable and unsubscribing on disable. Closing returns the panel to the position it
 * had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventroyItemInfos : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 targetPos;

    private MyEquip targetEquip;

    private Vector3 cameraPos;

    public Text name1;

    private EquipDisplayer displayer;

    void Awake()
    {
        startPos = transform.position;
        displayer = GetComponent<EquipDisplayer>();

        // Integer division makes this a loose 4:3 test: 1024x768 gives 256 on both sides, and so
        // does 1027x770.
        if(Screen.width/4 == Screen.height / 3)
        {
            transform.localScale = Vector3.one * 0.85f;
        }
    }

    void OnEnable()
    {
        InvertroyManager._showItemInfo += Handle_showItemInfo;
        InvertroyManager._closeItemInfo += Handle_closeItemInfo;

        SmallTipsManager._showItemInfoTips += Handle_showItemInfo;
        SmallTipsManager._closeItemInfoTips += Handle_closeItemInfo;
    }

    void Handle_closeItemInfo()
    {
        transform.position = startPos;

        // Stops any pending Invoke of ShowInfos, so a delayed show cannot reopen the panel after a
        // close.
        CancelInvoke("ShowInfos");
    }

    void Handle_showItemInfo(Vector3 pos, MyEquip equip, Vector3 _cameraPos)
    {
        targetPos = pos;
        targetEquip = equip;

        cameraPos = _cameraPos;

        ShowInfos();
    }

    /// <summary>
    /// Places the panel exactly at the given position, with none of the camera-based offset below.
    /// </summary>
    public void ShowInfos(Vector3 postion, MyEquip equip)
    {
        targetEquip = equip;

        transform.position = postion;

        displayer.Display(targetEquip);
    }

    void ShowInfos()
    {
        float offset_x = 7;
        if (Screen.width / 4 == Screen.height / 3)
        {
            offset_x = 4.5f;
        }

        float offset_y = 2;

        // The panel is flipped toward the camera's side: a target at (10, 3) with the camera at
        // (0, 0) puts the panel at (3, 1).
        if (targetPos.x > cameraPos.x)
        {
            offset_x = -offset_x;
        }
        if (targetPos.y > cameraPos.y)
        {
            offset_y = -offset_y;
        }

        transform.position = new Vector3(targetPos.x + offset_x, targetPos.y + offset_y, targetPos.z);

        displayer.Display(targetEquip);
    }

    void OnDisable()
    {
        InvertroyManager._showItemInfo -= Handle_showItemInfo;
        InvertroyManager._closeItemInfo -= Handle_closeItemInfo;

        SmallTipsManager._showItemInfoTips -= Handle_showItemInfo;
        SmallTipsManager._closeItemInfoTips -= Handle_closeItemInfo;
    }
}
