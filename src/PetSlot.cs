/*
 * Runs one pet slot panel. It reads the slot's pet from saved data, instantiates its prefab, fills
 * the name, effect, level and cost texts, and handles the upgrade, battle and delete buttons.
 * PetsManager's static events tie the slots together: a refresh or battle change raised anywhere
 * makes every enabled slot rerun its checks. Battle and delete first look at the treasure hunt.
 * When this slot's pet is on a hunt they prompt and continue through a callback, and they act only
 * once clearTreasure has freed the pet.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSlot : MonoBehaviour
{
    public PetSlotType slotType;
    public PetsType petType;
    public GameObject myPet;

    public Image costType;
    public Text text_petName;
    public Text text_petInfo;
    public Text text_nextLevel;
    public Text text_level;
    public Text text_skillStone;
    public Text text_maxLevel;
    public Color[] colors;

    public GameObject battleButton;
    public GameObject lockMask;
    public GameObject deleteButton;

    GameObject pets;
    public Transform petPos;

    /// <summary>
    /// RefreshData caches this level and getHistoryLevelUpCostCount reads it, so the value is only
    /// as fresh as the last refresh.
    /// </summary>
    int petLevel;

    void Start()
    {
        // RefreshData must run before CheckLock, which reads the petType that RefreshData loads.
        RefreshData();
		CheckLock ();
        CheckBattleButton();
    }

    void OnEnable()
    {
        // The events are static, so each subscription made here is removed in OnDisable; this
        // keeps disabled or destroyed slots from being called.
        PetsManager._petToBattle += Handle_petToBattle;
        PetsManager._refreshData += Handle_refreshData;
        PetsManager._petDelete += Handle_petDelete;
    }

    void Handle_petDelete(PetSlotType _type, bool isDelete)
    {
        // Acts only when isDelete is true and the slot type matches. It then refunds part of the
        // upgrade costs and destroys the pet object.
        if (isDelete)
        {
            if (myPet)
            {
                if (slotType == _type)
                {
                    getHistoryLevelUpCostCount();

                    Destroy(myPet);
                }

            }
        }
    }

    void Handle_refreshData()
    {
        RefreshData();
		CheckLock ();
        CheckBattleButton();
    }

    void Handle_petToBattle()
    {
        CheckBattleButton();
    }

    void OnDisable()
    {
        PetsManager._petToBattle -= Handle_petToBattle;
        PetsManager._refreshData -= Handle_refreshData;
        PetsManager._petDelete -= Handle_petDelete;
    }

    void RefreshData()
    {
        petType = PetsManager.GetSlotPet(slotType);

        if (petType != PetsType.None)
        {

            // The pet object is built once and reused on later refreshes. After it is destroyed,
            // Unity's null comparison is true and the next refresh builds a new one, as happens
            // when the pet group reopens.
            if (myPet == null)
            {
                // The prefab path is the pet type's enum name under Resources/Pets, so each prefab
                // must be named after its PetsType value.
                GameObject prefab = Resources.Load<GameObject>("Pets/" + petType.ToString());
                GameObject go = Instantiate(prefab);
                go.transform.SetParent(GameObject.Find("Pets").transform);

                go.transform.position = petPos.position;
                myPet = go;
            }

            PetInfos allInfo = myPet.GetComponent<Pets>().petInfos(slotType,PetsManager.GetSlotStar (slotType));
            text_petName.text = allInfo.petName;
            // colors is indexed by the pet's color enum value, so it needs one entry for each
            // value.
            text_petName.color = colors[((int)myPet.GetComponent<Pets>().colorType)];

            text_petInfo.text = allInfo.petInfos;
            text_nextLevel.text = allInfo.nextInfos;

            petLevel = PetsManager.GetSlotLevel(slotType); 

            if(petLevel>=myPet.GetComponent<Pets>().levelMax)
            {
                text_level.text = "LV.Max";
            }
            else
            {
                // The two-digit format shows level 3 as LV.03.
                text_level.text = "LV." + petLevel.ToString("00");
            }

            //升级消耗
            PetUpData upData = DataRead.getInstance().getPetUpDataManager().getPetUpData(petLevel);
            // The cost shown is the row for the current level, which is the price UpgradeButton
            // charges to reach the next level.
            text_skillStone.text = "x" + upData.cost;
            SlashTools.SetSprite(costType, ItemData.getImageName(upData.costType));

            if(petLevel>=myPet.GetComponent<Pets>().levelMax)
            {
                transform.FindChild("UpgradeGroup").gameObject.SetActive(false);
                text_maxLevel.gameObject.SetActive(true);
                text_nextLevel.gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("UpgradeGroup").gameObject.SetActive(true);
                text_maxLevel.gameObject.SetActive(false);
                // Shown again: the max-level branch hides it.
                text_nextLevel.gameObject.SetActive(true);
            }

           
            // The star sprite follows the slot's stored star, which reads as 1 when none is saved.
            myPet.GetComponent<Pets>().SetPetStar((PetStarType) PetsManager.GetSlotStar(slotType));
        }
    }

    void CheckBattleButton()
    {
        // The slot already in battle hides both buttons, so it can be neither sent again nor
        // deleted.
        if (slotType == PetsManager.GetPetSlot())
        {
            battleButton.SetActive(false);
            deleteButton.SetActive(false);
        }
        else
        {
            battleButton.SetActive(true);
            deleteButton.SetActive(true);
        }
    }

    void CheckLock()
    {
        if (petType == PetsType.None)
        {
           lockMask.SetActive(true);
        }
        else
        {
           lockMask.SetActive(false);
        }
    }


    /// <summary>
    /// Refunds 60% of what the levels so far cost. Upgrading from level i charges row i, so a level
    /// 4 pet sums rows 1 to 3. Each sum is truncated, so 250 coins gives 150 and 7 diamonds gives
    /// 4, and rows of any other cost type add nothing.
    /// </summary>
    void getHistoryLevelUpCostCount()
    {
        int coinCount = 0;
        int diamondCount = 0;
        for (int i=1; i<petLevel; i++)
        {
            PetUpData upData = DataRead.getInstance().getPetUpDataManager().getPetUpData(i);
            int cost = upData.cost;
            if (upData.costType == ItemType.Coin)
            {
                coinCount += cost;
            }
            else if (upData.costType == ItemType.Diamond)
            {
                diamondCount += cost;
            }
        }

        coinCount = (int)(coinCount * 0.6f);
        diamondCount = (int)(diamondCount * 0.6f);

        // The refund goes in the first argument, while UpgradeButton charges through the second.
        PlayerData.SaveCoins(coinCount, 0, GoldCost.UNKNOWN);
        PlayerData.SaveDiamonds(diamondCount, 0, DiamondCost.UNKNOWN);
    }

    public void UpgradeButton()
    {

        // The level comes from saved data rather than the cached petLevel, so the price matches
        // what is stored.
        int myLevel = PetsManager.GetSlotLevel(slotType);
        PetUpData upData=DataRead.getInstance().getPetUpDataManager().getPetUpData(myLevel);
        int cost = upData.cost;
        // Cost types other than coin or diamond fall through both branches, and then nothing
        // happens.
        if (upData.costType==ItemType.Coin)
        {
            if (PlayerData.MyCoins >= cost)
            {
                // The steps run in order: raise the level, charge, then RefreshData so the texts
                // show the new level before the effect plays on the pet.
                PetsManager.SlotLevelUp(slotType);
                PlayerData.SaveCoins(0, cost, GoldCost.UpgradePet, PetsManager.GetSlotPet(slotType).ToString());
                RefreshData();
                PetLevelUpEffectPlay();

                AudioManager.OnAudioPlay("PetLevelUp", 1, 2f);
                // ToBattle plays whatever reaction the pet subclass defines; the base version does
                // nothing.
                myPet.GetComponent<Pets>().ToBattle();

                MissionManager.addMissionProgress(TaskType.Pet_Up, 1);
            }
            else
            {
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Coins, true);
            }
        }
        else if (upData.costType == ItemType.Diamond)
        {
            if (PlayerData.MyDiamonds >= cost)
            {
                PetsManager.SlotLevelUp(slotType);
                PlayerData.SaveDiamonds(0, cost, DiamondCost.UpgradePet, PetsManager.GetSlotPet(slotType).ToString());
                RefreshData();
                PetLevelUpEffectPlay();

                AudioManager.OnAudioPlay("PetLevelUp", 1, 2f);
                myPet.GetComponent<Pets>().ToBattle();

                MissionManager.addMissionProgress(TaskType.Pet_Up, 1);
            }
            else
            {
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Diamonds, true);
            }
        }
    }

    public void BattleButton()
    {

        // breakOutTreasurePrompt returns true when it has opened a prompt that will later call
        // sureBattle with the player's choice; otherwise the battle goes ahead at once.
        if (!breakOutTreasurePrompt(sureBattle))
        {
            sureBattle(true);
        }


        AudioManager.OnAudioPlay("Button01", 1, 0.75f);
    }


    /// <summary>
    /// The signature matches PromptView.promptCallBack so this method can be handed to the prompt
    /// as its callback.
    /// </summary>
    void sureBattle(bool isSure, object data = null)
    {
        if (isSure)
        {
            // Nothing is saved if the treasure hunt could not be stopped.
            if (clearTreasure())
            {
                PetsManager.SetPetSlot(slotType);
                // Copies the slot's star into the global PetStar, which GetDanmage and GetProperty
                // read when they are passed a star of 0.
                PetsManager.SetPetStar(PetsManager.GetSlotStar(slotType));
                PetsManager.SetTargetPet(petType);

                // Raised after the saves so that every slot's CheckBattleButton sees the new
                // battle slot.
                PetsManager.OnPetToBattle();
                myPet.GetComponent<Pets>().ToBattle();
            }
        }
    }


    bool breakOutTreasurePrompt(PromptView.promptCallBack  callBack)
    {
        // Prompts only while a hunt is running and this slot is one of its two picks.
        if (DataRead.getInstance().getOtherDataManager().treasureData.workStatus == TreasureData.TreasureStatus.Working)
        {
            if (DataRead.getInstance().getOtherDataManager().treasureData.petSelect == slotType.ToString() || DataRead.getInstance().getOtherDataManager().treasureData.petSelect2 == slotType.ToString())
            {
                PromptView.promptTo("提示", "该宠物正在寻宝中,继续该操作将中断寻宝", "继 续", "取 消",callBack);
                return true;
            }
        }
        return false;
    }


    bool clearTreasure()
    {
        if (DataRead.getInstance().getOtherDataManager().treasureData.workStatus == TreasureData.TreasureStatus.Working)
        {
            if (DataRead.getInstance().getOtherDataManager().treasureData.petSelect == slotType.ToString() || DataRead.getInstance().getOtherDataManager().treasureData.petSelect2 == slotType.ToString())
            {
                // Breaking off a running hunt needs server time. Without it the player is told a
                // network connection is required, and false stops the caller.
                if (DataRead.getInstance().getOtherDataManager().timeData.isGetSeverTime)
                {
                    DataRead.getInstance().getOtherDataManager().treasureData.breakOffWork();
                }
                else
                {
                    PromptView.promptTo("提示", "中断寻宝需要网络连接", "确 定", null );
                    return false;
                }
            }
        }

        //清空可寻宝宠物口袋的数据
        if ( DataRead.getInstance().getOtherDataManager().treasureData.petSelect == slotType.ToString() )
        {
            // Picks are stored as slot names, and setting one to "-1" means it no longer matches
            // any slot. Because of the else, a slot matching both picks has only the first
            // cleared.
            DataRead.getInstance().getOtherDataManager().treasureData.petSelect = "-1";
        }
        else if (DataRead.getInstance().getOtherDataManager().treasureData.petSelect2 == slotType.ToString())
        {
            DataRead.getInstance().getOtherDataManager().treasureData.petSelect2 = "-1";
        }

        return true;
    }


    public void DeleteButton()
    {
        //delete pet 
        if (!breakOutTreasurePrompt(deleteSure))
        {
            // Takes the same prompt-then-callback path as BattleButton, with deleteSure as the
            // callback.
            deleteSure(true);
        }
       
        AudioManager.OnAudioPlay("Button01");

    }


    void deleteSure(bool isSure, object data = null)
    {
        if (isSure)
        {
            if (clearTreasure())
            {
                PetsManager.OnPetDelete(slotType);
            }
        }
    }


    void PetLevelUpEffectPlay()
    {
        // Uses one shared scene object named PetLevelUpEffect, moving it to the pet's x and y
        // while keeping its own z.
        GameObject go = GameObject.Find("PetLevelUpEffect");
        go.transform.position = new Vector3(myPet.transform.position.x, myPet.transform.position.y, go.transform.position.z);
        go.GetComponent<ParticleSystem>().Play();
    }
}
