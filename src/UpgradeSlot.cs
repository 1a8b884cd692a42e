/*
 * Represents one upgrade slot, tied by slotIndex to UpEquipDataManager's slot data. upSlot redraws
 * the star and level badge from that data on enable, after each drop and when UpEquip calls it.
 * The pointer handlers pass hover, press, drag and release on to InvertroyManager, the same way
 * the select slots do.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSlot : MonoBehaviour
{
    public Image star;
    public Image icon;
    public Image lvIcon;
    public ItemTip itemTip;
    bool isPickUp;
    string _equipId;
    public int slotIndex;
    int _index;

    public int index
    {
        get { return _index; }
    }

    void Awake()
    {
        
    }

	// Use this for initialization
	void Start ()
	{
        SlashTools.SetSprite(icon, MySettings.emptyGridName);
        // The manager maps slotIndex to _index, and the star's GameObject is renamed to that
        // number, for example "3".
        _index = DataRead.getInstance().getUpEquipDataManager().getIndexBySoltIndex(slotIndex);
        star.name = _index.ToString();
    }

    protected void OnEnable()
    {
        upSlot();
    }

	public void Down()
	{
        if (star.sprite.name != MySettings.emptyGridName)
        {
		    InvertroyManager.SetSelectSlot(star);
            MenuManager.OnTapEquip(true);
        }
	}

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

	public void Up()
	{
        // The move is completed before upSlot runs, so the slot shows the result of the drop.
        InvertroyManager.moveItemOver();
        upSlot();
        itemTip.Stop();
        icon.color = Color.white;

        if (isPickUp)
        {
            AudioManager.OnAudioPlay("PickDown", 0.7f, 1.2f);
            isPickUp = false;
        }

        InvertroyManager.ClearSelectSlot();
        MenuManager.OnTapEquip(false);
    }

    public void upSlot() {
        if (DataRead.getInstance().getUpEquipDataManager().isEmpty(slotIndex)) {
            // Empty slots show the emptyGridName sprite and the "0" badge.
            SlashTools.SetSprite(star, MySettings.emptyGridName);
            SlashTools.SetSprite(lvIcon, "0");
        }else{
            string id = DataRead.getInstance().getUpEquipDataManager().getUpSoltsValue(slotIndex);
            MyEquip myEquip = DataRead.getInstance().getEquipDataManager().getMyEquip(id);
            SlashTools.SetSprite(star, myEquip.getEquipData().model);
            // The badge sprite is named "+" followed by the level minus one, so level 3 shows
            // "+2"; level 1 or lower shows "0".
            if (myEquip.level>1)
                SlashTools.SetSprite(lvIcon, "+" + (myEquip.level-1).ToString());
            else
                SlashTools.SetSprite(lvIcon, "0");
        }
    }
}
