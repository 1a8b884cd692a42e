/*
 * Shows one backpack entry in a grid cell: an item sprite, an upgrade badge and a stack count. The
 * Down, Drag, Enter, Exit and Up handlers drive drag-and-drop through InvertroyManager. They treat
 * a slot as empty when its star sprite is named MySettings.emptyGridName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventroySlot : MonoBehaviour
{
    public ItemTip itemTip;

    private bool isPickUp;

    public Image star;

    public Color selectColor;

    public Image icon;

    public Image lvIcon;

    public Text numTxt;

    public int index;

    [HideInInspector]
    public Backpack back;

    protected void Awake()
    {
        // The icon and star images are named after the slot index.
        icon.name = index.ToString();
        icon.SetSprite(MySettings.emptyGridName);
        star.name = index.ToString();
    }

    protected void Start()
    {
    }

    protected void OnEnable()
    {
    }

    public void upSlot(Backpack backInfo)
    {
        back = backInfo;

        // A count of zero is an empty slot, so it gets the empty-grid sprite, a "0" level badge
        // and no count text.
        if (back.count == 0)
        {
            star.SetSprite(MySettings.emptyGridName);
            lvIcon.SetSprite("0");
            numTxt.text = string.Empty;
        }
        else
        {
            if (back.itemType == ItemType.Equip)
            {
                MyEquip myEquip = back.myEquip;
                string model = myEquip.getEquipData().model;
                star.SetSprite(model);

                if (myEquip.level > 1)
                {
                    // As in the info panel, level 3 shows the "+2" badge and level 1 falls back to
                    // "0".
                    lvIcon.SetSprite("+" + (myEquip.level - 1));
                }
                else
                {
                    lvIcon.SetSprite("0");
                }
            }
            else
            {
                star.SetSprite(ItemData.getImageName(back.itemType, back.id));
                lvIcon.SetSprite("0");
            }
            // Stack counts appear only above one, so a single item shows no number.
            if (back.count > 1)
                numTxt.text = back.count.ToString();
            else
                numTxt.text = string.Empty;
        }
    }


    private void Handle_playerSet(bool isOpen)
    {
    }

    protected void OnDisable()
    {
    }

    public void Down()
    {
        if (star.sprite.name != MySettings.emptyGridName)
        {
            InvertroyManager.SetSelectSlot(star);
            star.color = selectColor;
            MenuManager.OnTapEquip(true);
        }
    }

    /// <summary>
    /// The drag tip plays on every call, but the pickup sound and the closing of the info panel
    /// happen only on the first drag, guarded by isPickUp.
    /// </summary>
    public void Drag()
    {
        if (star.sprite.name != MySettings.emptyGridName)
        {
            itemTip.Play(star.sprite);
            if (!isPickUp)
            {
                AudioManager.OnAudioPlay("PickUp", 0.7f, 0.8f);
                isPickUp = true;

                InvertroyManager.OnCloseItemInfo();
            }
        }
    }

    public void Enter()
    {
        InvertroyManager.SetTargetSlot(star);
    }

    public void Exit()
    {
        InvertroyManager.ClearTargetSlot();
    }

    /// <summary>
    /// Always finishes the move, restores the white tint and clears the selection. The drop sound
    /// plays only if a drag actually picked the item up.
    /// </summary>
    public void Up()
    {
        InvertroyManager.moveItemOver();
        itemTip.Stop();
        star.color = Color.white;
        if (isPickUp)
        {
            AudioManager.OnAudioPlay("PickDown", 0.7f, 1.2f);
            isPickUp = false;
        }
        InvertroyManager.ClearSelectSlot();
        MenuManager.OnTapEquip(false);
    }
}
