/*
 * Drives the equipment slot visuals for the shown character. A player switch records the character
 * and, if it is unlocked, animates collapsed slots back in and decides whether the sixth equip
 * slot appears. Selecting an item in the inventory checks it against every equip slot and tints
 * the slots it cannot go into. Scrolling collapses the slots and stops their tweens so the next
 * switch can replay the pop-in. Subscriptions live only between OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;

public class EquipGroupSwitch : MonoBehaviour
{


    public List<Image> slots;//打开装备界面时判定是否解锁的所有控件

    /// <summary>
    /// Set only by Handle_playerSwitch; GetStar and Handle_select read it, so a player switch must
    /// arrive before either is used.
    /// </summary>
    Players myPlayer;

    public Image[] equipSlots;

    void Awake()
    {
    }

    void OnEnable()
    {
        ScrollViewManager._scrollStart += Handle_scrollStart;
        MenuManager._playerSwitch += Handle_playerSwitch;
        InvertroyManager._select += Handle_select;
    }

    public int GetStar()
    {
        // Example: character Warrior on an object named Weapon reads the key "WarriorWeaponStar".
        return TactilePlayerData.GetInt(myPlayer.character.ToString() + gameObject.name + "Star");
    }

    void Handle_select()
    {
        // The selected inventory sprite's name is used as the equipment model id.
        string equipId = InvertroyManager.selectSlot.sprite.name;
        GameObject equipCube = DataRead.getInstance().getEquipDataManager().getEquipDataByModel(equipId).getEquipCube();
        if (equipCube)
        {
            Equips equips = equipCube.GetComponent<Equips>();
            foreach (Image item in equipSlots)
		    {
                string name = item.name;
                // Each equip slot's object name must be its numeric index; Convert.ToInt32 throws
                // on a non-numeric name.
                int itemIndex = System.Convert.ToInt32(name);
                
			    EquipType wearEquipType =BackpackManager.getPlayerWearEquipTypeByIndex(itemIndex);
                //如果是锻造师
                if (itemIndex == BackpackManager.getStrengthenEquipIndex())
                {
                    // The strengthen slot shows only for an unlocked player and an item that has a
                    // color type and is not itself a strengthen item; otherwise it is scaled to
                    // zero.
                    if (equips.colorType == EquipColorType.None || equips.equipType == EquipType.Strengthen)
                    {
                        item.gameObject.transform.localScale = Vector3.zero;
                    } else if (myPlayer.player.IsUnlock()){
                        item.gameObject.transform.localScale = Vector3.one;
                    }else
                    {
                        item.gameObject.transform.localScale = Vector3.zero;
                    }
                }

                else
                {
                    // These branches only ever set red and never restore a color, so a slot stays
                    // red until something else resets it.
                    if (!InvertroyManager.canEquip(equips))
                    {
                        item.color = Color.red;
                    }
                    //如果选中的装备不是当前装备栏位的类型
                    if (wearEquipType != equips.equipType)
                    {
                        //如果是刺客，允许装备盾

                        if (!(myPlayer.character == Characters.Assassin && (wearEquipType == EquipType.Shield) && (equips.equipType == EquipType.Skin)))
                         {
                             item.color = Color.red;
                         }                              		
                    }
                }
            }
            
        }

    }

    void Handle_playerSwitch(Players player, CharacterLocalization localization)
    {
        myPlayer = player;
        if (player.player.IsUnlock())
        {
            for (int i = 0; i < slots.Count; i++)
            {
                // Only slots collapsed to zero scale (for example by Handle_scrollStart) are
                // animated: each is flipped 180 degrees, then tweened upright to full scale over
                // 0.15 seconds.
                if (slots[i].transform.localScale.x == 0)
                {
                    slots[i].transform.eulerAngles = new Vector3(0, 0, 180);
                    HOTween.To(slots[i].transform,
                               0.15f,
                               new TweenParms().Prop("eulerAngles", Vector3.zero)
                               .Prop("localScale", Vector3.one)
                               .Ease(EaseType.Linear));
                }
            }
            // equipSlots must hold at least six entries. The sixth is shown only after the
            // Level_05 guide stage, and it is always hidden for a locked player.
            if (Manager.TargetLevel > GuideLevel.Level_05)
            {
                equipSlots[5].gameObject.transform.localScale = Vector3.one;
            }
            else
            {
                equipSlots[5].gameObject.transform.localScale = Vector3.zero;
            }
            
        }
        else
        {
            equipSlots[5].gameObject.transform.localScale = Vector3.zero;
        }
       

        
    }

    void Handle_scrollFinished(ScrollInfos infos)
    {

    }

    void Handle_scrollStart()
    {
        // Killing the tweens stops an unfinished pop-in from growing the slot again after it has
        // been collapsed.
        foreach (Image item in slots)
        {
            item.transform.localScale = Vector3.zero;
            HOTween.Kill(item.transform);
        }
    }

    void OnDisable()
    {
        ScrollViewManager._scrollStart -= Handle_scrollStart;
        MenuManager._playerSwitch -= Handle_playerSwitch;
        InvertroyManager._select -= Handle_select;
    }
	
}
