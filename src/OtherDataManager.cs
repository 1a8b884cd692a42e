/*
 * Runs a timed treasure-hunt activity and owns the shared server-time, energy and daily-count
 * trackers. TreasureData keeps the awards rolled for the current run and lifetime payout totals,
 * each persisted as a JSON list of item strings. Selections, start time and status live directly
 * in the player data store. startWork rolls every award up front, breakOffWork pays only
 * time-scaled gold, and workOver pays everything once status is Settlement; both add to history.
 * OtherDataManager builds the time source first and hands its delegates to the other trackers.
 */
using UnityEngine;

public class TreasureData
{
    /// <summary>
    /// The length of a full run in seconds, which is 6 hours. Early-stop gold is scaled against it,
    /// and remainingTime counts down to it.
    /// </summary>
    private const int WORK_GAP_TIME = 21600;
    /// <summary>
    /// A run stopped at or before this many seconds (30 minutes) pays no gold.
    /// </summary>
    private const int WORK_MIN_TIME = 1800;

    /// <summary>
    /// Stored as its int value under treasure_workStatus, so reordering the members changes what
    /// saved values mean.
    /// </summary>
    public enum TreasureStatus
    {
        Free = 0,
        Working,
        Settlement,
    }
    /// <summary>
    /// Loads both award sets from storage, so both dictionaries exist as soon as the object is
    /// built.
    /// </summary>
    public TreasureData()
    {
        getCurrentAwards();
        getHistoryAwards();
    }

    private System.Collections.Generic.Dictionary<string, ItemData> currentAwards;
    private System.Collections.Generic.Dictionary<string, ItemData> historyAwards;


    /// <summary>
    /// Writes each item as its own JSON string, then writes the list of strings as one JSON array;
    /// getCurrentAwards undoes both layers.
    /// </summary>
    public void saveCurrentAwards()
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        foreach (var kp in currentAwards)
        {
            list.Add(kp.Value.toJsonStr());
        }
        string str = JsonConvertor<System.Collections.Generic.List<string>>.Object2Json(list);
        TactilePlayerData.SetString("treasure_currentAwards", str);
    }

    public void getCurrentAwards()
    {
        // An absent or empty string leaves an empty dictionary. Items are re-keyed on load, so two
        // saved items with the same key keep the last one.
        string str = TactilePlayerData.GetString("treasure_currentAwards", null);
        currentAwards = new System.Collections.Generic.Dictionary<string, ItemData>();
        if (str != null && str.Length > 0)
        {
            System.Collections.Generic.List<string> list = JsonConvertor<string>.Json2ObjectGroup(str);
            foreach (string _str in list)
            {
                ItemData itemData = JsonSerializer.HashtableToObject<ItemData>(MiniJsonExtensions.hashtableFromJson(_str));
                currentAwards[itemData.getKey()] = itemData;
            }
        }
    }
    /// <summary>
    /// Returns a new list, so callers can change the list without touching the stored awards; its
    /// order follows dictionary enumeration.
    /// </summary>
    public System.Collections.Generic.List<ItemData> getCurrentAwardsList()
    {
        System.Collections.Generic.List<ItemData> list = new System.Collections.Generic.List<ItemData>();
        foreach (var kp in currentAwards)
        {
            list.Add(kp.Value);
        }
        return list;
    }

    public void saveHistoryAwards()
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        foreach (var kp in historyAwards)
        {
            list.Add(kp.Value.toJsonStr());
        }
        string str = JsonConvertor<System.Collections.Generic.List<string>>.Object2Json(list);
        TactilePlayerData.SetString("treasure_historyAwards", str);
    }
    public void getHistoryAwards()
    {
        string str = TactilePlayerData.GetString("treasure_historyAwards", null);
        historyAwards = new System.Collections.Generic.Dictionary<string, ItemData>();
        if (str != null && str.Length > 0)
        {
            System.Collections.Generic.List<string> list = JsonConvertor<string>.Json2ObjectGroup(str);
            foreach (string _str in list)
            {
                ItemData itemData = JsonSerializer.HashtableToObject<ItemData>(MiniJsonExtensions.hashtableFromJson(_str));
                historyAwards[itemData.getKey()] = itemData;
            }
        }
    }

    /// <summary>
    /// The value "-1" means nothing is selected. petSelect and petSelect2 hold a PetSlotType name,
    /// and playerSelect holds a name passed to ObjectBuffer.InstantiateObject.
    /// </summary>
    public string petSelect
    {
        get
        {
            return TactilePlayerData.GetString("treasure_petSelect", "-1");
        }
        set
        {
            TactilePlayerData.SetString("treasure_petSelect", value);
        }
    }

    public string petSelect2
    {
        get
        {
            return TactilePlayerData.GetString("treasure_petSelect2", "-1");
        }
        set
        {
            TactilePlayerData.SetString("treasure_petSelect2", value);
        }
    }

    public string playerSelect
    {
        get
        {
            return TactilePlayerData.GetString("treasure_playerSelect", "-1");
        }
        set
        {
            TactilePlayerData.SetString("treasure_playerSelect", value);
        }
    }

    /// <summary>
    /// Returns false and changes nothing until server time is available. Otherwise it discards the
    /// previous run's awards, rolls new ones, then stamps the start time, sets Working and saves.
    /// </summary>
    public bool startWork()
    {
        if (DataRead.getInstance().getOtherDataManager().timeData.isGetSeverTime)
        {

            currentAwards = new System.Collections.Generic.Dictionary<string, ItemData>();

            if (playerSelect != "-1")
            {
                // Instantiates the selected player's object to read its combat power and level.
                Players p = ObjectBuffer.InstantiateObject(playerSelect, false).GetComponent<Players>();
                int pcombatPower = p.player.getCombatPower();
                // UnityEngine.Random.Range with ints excludes the maximum, so combat power 100
                // gives 2400 to 4799 gold. Likewise diamonds run from 0 to level/2 - 1, for
                // example 0 to 4 at level 10.
                int pgold = UnityEngine.Random.Range(pcombatPower * 24, pcombatPower * 48);
                addCurrentItem(ItemType.Gold, 0, pgold);

                int playerLevel = p.player.lv;
                int diamond = UnityEngine.Random.Range(0, playerLevel / 2);
                addCurrentItem(ItemType.Diamond, 0, diamond);
            }

            // Lets only one pet roll a bonus item: the second pet tries only when the first did
            // not get one.
            bool hasPetItem = false;
            if (petSelect != "-1")
            {
                PetSlotType proType = (PetSlotType)System.Enum.Parse(typeof(PetSlotType), petSelect);
                int petLevel = PetsManager.GetSlotLevel(proType);
                int gold = UnityEngine.Random.Range(petLevel * 24, petLevel * 48);
                addCurrentItem(ItemType.Gold, 0, gold);
                // Range(0, 100) gives 0–99, so 71–99 passes, a 29% chance of a bonus item. A
                // second roll then picks Strengthen equipment on 51–99 (49%) and a potion on 0–50
                // (51%).
                int proGetRandom = UnityEngine.Random.Range(0, 100);
                if (proGetRandom > 70)
                {
                    proGetRandom = UnityEngine.Random.Range(0, 100);
                    int[] ids;
                    bool isPotion = true;
                    if (proGetRandom > 50)
                    {
                        ids = DataRead.getInstance().getEquipDataManager().getEquipTypeIdList(EquipType.Strengthen);
                        isPotion = false;
                    }
                    else
                    {
                        ids = DataRead.getInstance().getPotionsDataManager().getAllPotionsIds();
                    }

                    int len = ids.Length;
                    int index = UnityEngine.Random.Range(0, len);
                    int itemId = ids[index];
                    // The count runs from 1 to petLevel - 1; at petLevel 1 both bounds are 1 and
                    // the result is 1.
                    int itemNum = UnityEngine.Random.Range(1, petLevel);
                    if (!isPotion)
                    {
                        addCurrentItem(ItemType.Equip, itemId, itemNum);
                    }
                    else
                    {
                        addCurrentItem(ItemType.Potions, itemId, itemNum);
                    }
                    hasPetItem = true;
                }
            }

            // The second pet's gold goes into the same Gold entry as the others, because
            // addCurrentItem sums by key.
            if (petSelect2 != "-1")
            {
                PetSlotType proType = (PetSlotType)System.Enum.Parse(typeof(PetSlotType), petSelect2);
                int petLevel = PetsManager.GetSlotLevel(proType);
                int gold = UnityEngine.Random.Range(petLevel * 24, petLevel * 48);
                addCurrentItem(ItemType.Gold, 0, gold);
                if (!hasPetItem)
                {
                    int proGetRandom = UnityEngine.Random.Range(0, 100);
                    if (proGetRandom > 70)
                    {
                        proGetRandom = UnityEngine.Random.Range(0, 100);
                        int[] ids;
                        bool isPotion = true;
                        if (proGetRandom > 50)
                        {
                            ids = DataRead.getInstance().getEquipDataManager().getEquipTypeIdList(EquipType.Strengthen);
                            isPotion = false;
                        }
                        else
                        {
                            ids = DataRead.getInstance().getPotionsDataManager().getAllPotionsIds();
                        }

                        int len = ids.Length;
                        int index = UnityEngine.Random.Range(0, len);
                        int itemId = ids[index];
                        int itemNum = UnityEngine.Random.Range(1, petLevel);
                        if (!isPotion)
                        {
                            addCurrentItem(ItemType.Equip, itemId, itemNum);
                        }
                        else
                        {
                            addCurrentItem(ItemType.Potions, itemId, itemNum);
                        }
                    }
                }
            }

            // Awards are fully rolled before the start time and status are written, and saving
            // them here lets workOver pay them after a reload through getCurrentAwards.
            workStartTime = DataRead.getInstance().getOtherDataManager().timeData.getTimeStamp();
            workStatus = TreasureStatus.Working;
            saveCurrentAwards();

            return true;
        }
        return false;
    }
    /// <summary>
    /// Stops a Working run early and pays only the rolled gold scaled by elapsed time; items rolled
    /// for the run are not granted. It sets status back to Free and advances the Finish_Xunbao
    /// mission by one. Returns false without server time or when the run is not Working.
    /// </summary>
    public bool breakOffWork()
    {
        if (DataRead.getInstance().getOtherDataManager().timeData.isGetSeverTime)
        {
            if (workStatus == TreasureStatus.Working)
            {
                int gold = getCurrentItem(ItemType.Gold, 0);
                int allWorkTime = DataRead.getInstance().getOtherDataManager().timeData.getTimeStamp() - workStartTime;
                // Clamps elapsed time: 1800 seconds or less counts as zero, and more than 21600
                // counts as the full run.
                if (allWorkTime <= WORK_MIN_TIME)
                {
                    allWorkTime = 0;
                }
                else if (allWorkTime > WORK_GAP_TIME)
                {
                    allWorkTime = WORK_GAP_TIME;
                }
                // Example: 3000 rolled gold after 10800 seconds gives 3000 × 0.5 = 1500. Time past
                // 21600 seconds pays the full amount and no more.
                gold = (int)(gold * (allWorkTime / (float)WORK_GAP_TIME));
                DataRead.getInstance().AddResource(ItemType.Gold, 0, gold);
                addHistoryItem(ItemType.Gold, 0, gold);
                saveHistoryAwards();
                workStatus = TreasureStatus.Free;
                MissionManager.addMissionProgress(TaskType.Finish_Xunbao, 1);
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Acts only when status is Settlement. It grants every current award, adds each to history,
    /// saves history and sets status to Free. currentAwards itself is left in place until the next
    /// startWork replaces it.
    /// </summary>
    public bool workOver()
    {
        if (workStatus == TreasureStatus.Settlement)
        {
            foreach (var item in currentAwards)
            {
                DataRead.getInstance().AddResource(item.Value.itemType, item.Value.itemId, item.Value.num);
                addHistoryItem(item.Value.itemType, item.Value.itemId, item.Value.num);
            }
            saveHistoryAwards();
            workStatus = TreasureStatus.Free;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The server timestamp when the run began, in the same seconds as WORK_GAP_TIME; 0 if never
    /// set.
    /// </summary>
    private int workStartTime
    {
        get
        {
            return TactilePlayerData.GetInt("treasure_workStartTime", 0);
        }
        set
        {
            TactilePlayerData.SetInt("treasure_workStartTime", value);
        }
    }

    /// <summary>
    /// Seconds left in the run, floored at 0; -1 means server time is not available. For example, a
    /// run started at 1000 and checked at 8200 gives 1000 + 21600 - 8200 = 14400. Status is not
    /// checked, so it counts from the last start even when Free.
    /// </summary>
    public int remainingTime
    {
        get
        {
            if (DataRead.getInstance().getOtherDataManager().timeData.isGetSeverTime)
            {
                int currentTime = DataRead.getInstance().getOtherDataManager().timeData.getTimeStamp();
                int totalTime = workStartTime + WORK_GAP_TIME;
                int remainTime = totalTime - currentTime;
                if (remainTime >= 0)
                {
                    return remainTime;
                }
                return 0;
            }
            return -1;
        }
    }

    /// <summary>
    /// Every get and set goes straight to the player data store, so status survives restarts; it
    /// defaults to Free.
    /// </summary>
    public TreasureStatus workStatus
    {
        get
        {
            return (TreasureStatus)TactilePlayerData.GetInt("treasure_workStatus", (int)TreasureStatus.Free);
        }
        set
        {
            TactilePlayerData.SetInt("treasure_workStatus", (int)value);
        }
    }

    /// <summary>
    /// Creates a zero-count entry on first use and then adds num, so calls for the same type and id
    /// sum into one entry; for example, gold 500 then 300 gives 800.
    /// </summary>
    private void addCurrentItem(ItemType itemType, int itemId, int num)
    {
        if (!currentAwards.ContainsKey(ItemData.getKey(itemType, itemId)))
        {
            ItemData item = ItemData.getItem(itemType, itemId, 0);
            currentAwards[item.getKey()] = item;
        }
        ItemData thisItemData = currentAwards[ItemData.getKey(itemType, itemId)];
        thisItemData.num += num;
    }

    /// <summary>
    /// Applies the same merge as addCurrentItem to the lifetime totals that saveHistoryAwards
    /// persists.
    /// </summary>
    private void addHistoryItem(ItemType itemType, int itemId, int num)
    {
        if (!historyAwards.ContainsKey(ItemData.getKey(itemType, itemId)))
        {
            ItemData item = ItemData.getItem(itemType, itemId, 0);
            historyAwards[item.getKey()] = item;
        }
        ItemData thisItemData = historyAwards[ItemData.getKey(itemType, itemId)];
        thisItemData.num += num;
    }

    /// <summary>
    /// Returns 0 for an item not rolled. The id defaults to 0 to match the key used for gold and
    /// diamonds.
    /// </summary>
    public int getCurrentItem(ItemType itemType, int itemId = 0)
    {
        string key = ItemData.getKey(itemType, itemId);
        if (currentAwards.ContainsKey(key))
        {
            return currentAwards[key].num;
        }
        return 0;
    }
    public int getHistoryItem(ItemType itemType, int itemId = 0)
    {
        string key = ItemData.getKey(itemType, itemId);
        if (historyAwards.ContainsKey(key))
        {
            return historyAwards[key].num;
        }
        return 0;
    }
}

public class OtherDataManager
{
    private ServerTimeData _timeData;
    private TimeUpData _energyUpData;
    private EveryDayResetData _buyEnergyCountData;
    private EveryDayResetData _towerFightCountData;
    private TreasureData _treasureData;
    /// <summary>
    /// All trackers share the one ServerTimeData through method-group delegates, so they read the
    /// same timestamp and the same server-time check.
    /// </summary>
    public OtherDataManager()
    {
        _timeData = new ServerTimeData();
        _energyUpData = new TimeUpData("energy", _timeData.getTimeStamp, _timeData.isCheckCanGetSeverTime);
        _energyUpData.init(180, 100);
        _buyEnergyCountData = new EveryDayResetData("buyEnergy", _timeData.getTimeStamp, _timeData.isCheckCanGetSeverTime);
        _buyEnergyCountData.init(5);
        _towerFightCountData = new EveryDayResetData("towerFight", _timeData.getTimeStamp, _timeData.isCheckCanGetSeverTime);
        _towerFightCountData.init(3);
    }

    public ServerTimeData timeData
    {
        get
        {
            return _timeData;
        }
    }

    public TimeUpData EnergyUpData
    {
        get
        {
            return _energyUpData;
        }
    }

    public EveryDayResetData buyEnergyCountData
    {
        get
        {
            return _buyEnergyCountData;
        }
    }
    public EveryDayResetData towerFightCountData
    {
        get
        {
            return _towerFightCountData;
        }
    }

    /// <summary>
    /// Built lazily on first access. Its constructor then reads saved awards, and its methods use
    /// the timeData created above.
    /// </summary>
    public TreasureData treasureData
    {
        get
        {
            if (_treasureData == null)
            {
                _treasureData = new TreasureData();
            }
            return _treasureData;
        }
    }
}
