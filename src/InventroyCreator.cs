/*
 * Fills the inventory slot list from the backpack data. OnEnable subscribes to the shop and
 * upgrade events and refreshes the slots; it registers as InvertroyManager.creator only when slots
 * exist. OnDisable removes the same handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventroyCreator : MonoBehaviour
{
    private float id;
    public RectTransform slot;
    private List<Backpack> backPacks = new List<Backpack>();
    public Transform connect;

    public float distance;

    public List<InventroySlot> slots;

    private bool isInit = false;

    void Start()
    {
        CreateSlots();
    }

    void CreateSlots()
    {
    }

    void OnEnable()
    {
        EquipShopManager._openEquipShop += Handle_openEquipShop;
        MenuManager._showUpgrade += Handle_showUpgrade;
        backPacks.Clear();

        if (slots.Count > 0)
        {
            InvertroyManager.creator = this;
        }
        allSlotsRefrash();
    }

    /// <summary>
    /// Does nothing while disabled. Entries are sorted by Backpack's own ordering and assigned to
    /// slots by index, and spare slots get an empty backpack. With 3 slots and 5 entries, only the
    /// first 3 sorted entries are shown.
    /// </summary>
    public void allSlotsRefrash()
    {
        if (this.enabled)
        {
            backPacks = DataRead.getInstance().getBackpackManager().getAllBackInfoList();
            backPacks.Sort();

            int backPacksLen = backPacks.Count;
            for (int i = 0, end = slots.Count; i < end; i++)
            {
                if (i < backPacksLen)
                {
                    slots[i].upSlot(backPacks[i]);
                }
                else
                {
                    slots[i].upSlot(Backpack.getEmptyBack());
                }
            }
        }
    }

    private void Handle_showUpgrade(bool isOpen)
    {
    }

    private void Handle_openEquipShop(List<EquipSellInfo> equipList, string shopName)
    {
    }

    void OnDisable()
    {
        EquipShopManager._openEquipShop -= Handle_openEquipShop;
        MenuManager._showUpgrade -= Handle_showUpgrade;
    }
}
