/*
 * Static accessors for saved player state, mostly integers and strings kept in TactilePlayerData
 * under fixed or composed keys. Coin and diamond changes read, adjust and write back the balance,
 * then refresh menu counts, raise the purchase event, and log spending only when something is
 * spent. Energy and energy-buy counts go through the data managers from DataRead, and arena points
 * use ES2 storage unless a TactilePlayerData key already exists. Most getters pass a default, so a
 * key never written reads as that value.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour{


    /// <summary>
    /// setLoginTime writes this as year-month-day text, so it must be assigned before that call;
    /// the time of day is dropped.
    /// </summary>
    public static System.DateTime loginTime;

    /// <summary>
    /// Signature of the _pruchse listeners; each receives which balance changed.
    /// </summary>
    public delegate void PurchaseHanlder(PurchaseType type);

    /// <summary>
    /// setPlayerName keeps this object's name in step with the saved name.
    /// </summary>
    public static User user = new User();

    /// <summary>
    /// Builds the ES2 path used for arena points by appending the tag to a fixed file name.
    /// </summary>
    public static string GetSavePath(string tag)
    {
        return "slash.txt?tag=" + tag;
    }
    public static void Init()
    {
        // Seeds starting balances of 200 coins and 50 diamonds only when the keys are absent, so
        // calling Init again never resets a balance.
        if (!TactilePlayerData.HasKey("coins")) TactilePlayerData.SetInt("coins", 200);
        if (!TactilePlayerData.HasKey("MyDiamonds")) TactilePlayerData.SetInt("MyDiamonds", 50);
    }
    #region Purchase Factory
    public static event PurchaseHanlder _pruchse;
    public static void OnPurchase(PurchaseType type)
    {
        // With no subscribers the event is null, so the check keeps an unsubscribed purchase from
        // throwing.
        if (_pruchse != null)
        {
            _pruchse(type);
        }
    }
    #endregion
    #region Coins

    public static int MyCoins
    {
        get { return TactilePlayerData.GetInt("coins", 0); }
    }
    /// <summary>
    /// adj is added and sdj subtracted in one write: 200 coins with adj 50 and sdj 30 are saved as
    /// 220. The menu is refreshed and listeners get PurchaseType.Coins after every call.
    /// </summary>
    public static void SaveCoins(int adj,int sdj ,GoldCost action = GoldCost.UNKNOWN,string param = null)
    {
        int coins = MyCoins;
        coins = coins + adj;
        coins = coins - sdj;
        TactilePlayerData.SetInt("coins", coins);
        MenuManager.OnRefreshCount();
        OnPurchase(PurchaseType.Coins);
        // Only spending is reported to analytics and counted toward the Cost_Gold mission, with
        // action and param passed along.
        if (sdj > 0) {
            // analyse
            AnalyseUtil.goldCost(sdj,action,param);
            MissionManager.addMissionProgress(TaskType.Cost_Gold, sdj);
        }
    }

    #endregion Coins Code End

    #region Diamonds

    public static int MyDiamonds
    {
        get { return TactilePlayerData.GetInt("MyDiamonds"); }
    }
    /// <summary>
    /// Works as SaveCoins does, for diamonds, but listeners receive PurchaseType.Keys and spending
    /// counts toward the Cost_Diamond mission.
    /// </summary>
    public static void SaveDiamonds(int adj, int sdj, DiamondCost action = DiamondCost.UNKNOWN, string param = null)
    {
 
        int diamonds = MyDiamonds;
        diamonds = diamonds + adj;
        diamonds = diamonds - sdj;
        TactilePlayerData.SetInt("MyDiamonds", diamonds);
        MenuManager.OnRefreshCount();
        OnPurchase(PurchaseType.Keys);
        if (sdj > 0) {
            // analyse
            AnalyseUtil.diamondCost(sdj,action,param);
            MissionManager.addMissionProgress(TaskType.Cost_Diamond, sdj);
        }
    }


    /// <summary>
    /// Checks the diamond or coin balance against number: 40 diamonds against 50 shows the
    /// not-enough tip for diamonds and returns false. Any other item type returns false with no
    /// tip.
    /// </summary>
    public static bool isResourceEnough(int number, ItemType type) {

        if (type == ItemType.Diamond) {
            if (MyDiamonds >= number)
            {
                return true;
            }
            else
            {
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Diamonds, true);
                return false;
            }
        
        }
        else if(type == ItemType.Coins){
            if (MyCoins >= number)
            {
                return true;
            }
            else
            {
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Coins, true);
                return false;
            }
        
        }
        else {
            return false;
        }
    }
    #endregion Diamonds Code End
    /// <summary>
    /// 获取当前体力值
    /// </summary>
    /// <returns></returns>
    public static int GetMyEnergy()
    {
        return DataRead.getInstance().getOtherDataManager().EnergyUpData.getValue();
    }

    /// <summary>
    /// Up to and including Level_05 the spend part is zeroed, so only gains apply; the gain is
    /// added before the spend is taken off.
    /// </summary>
    public static void SetMyEnergy(int adj, int sdj)
    {
        if (Manager.TargetLevel <= GuideLevel.Level_05)
        {
            sdj = 0;
        }

        DataRead.getInstance().getOtherDataManager().EnergyUpData.addValue(adj);
        DataRead.getInstance().getOtherDataManager().EnergyUpData.delValue(sdj);
    }

    public static void SetFullEnergy()
    {
        DataRead.getInstance().getOtherDataManager().EnergyUpData.addValueToFull();
    }

    /// <summary>
    /// Wraps the count in buyEnergyCountData: GetTimesMax returns the value it resets to, and
    /// delTimes takes off one.
    /// </summary>
    public class EnergyRecoverTimes
    {
        public static int GetTimes()
        {
            return DataRead.getInstance().getOtherDataManager().buyEnergyCountData.getValue();
        }

        public static int GetTimesMax()
        {
            return DataRead.getInstance().getOtherDataManager().buyEnergyCountData.getResetValue();
        }

        public static void delTimes()
        {
             DataRead.getInstance().getOtherDataManager().buyEnergyCountData.delValue(1);
        }
    }

    #region TargetLevel

    public static int TargetLevel
    {
        get { return TactilePlayerData.GetInt("targetLevel"); }
        set { TactilePlayerData.SetInt("targetLevel", value); }
    }
    #endregion

    #region Gift

    #region NewBie's Temple Package

    public static bool HasNewBiePackage()
    {
        if (TactilePlayerData.GetInt("HasNewBiePackage") == 0) return false;
        return true;
    }
    public static void PurchaseNewbiePackage()
    {
        TactilePlayerData.SetInt("HasNewBiePackage", 1);
    }
    #endregion

    #region Potion Maximum Upgrade Package



    /// <summary>
    /// Stored upgrades plus a base of 3: with 0 upgrades the level is 3, and MaxPotionMaximum's 6
    /// is reached three upgrades later.
    /// </summary>
    public static int PotionMaximumLevel()
    {
        return TactilePlayerData.GetInt("PotionMaximumLevel") + 3;
    }
    public static void PotionMaximumLevelUp()
    {
        TactilePlayerData.SetInt("PotionMaximumLevel", TactilePlayerData.GetInt("PotionMaximumLevel") + 1);
    }
    /// <summary>
    /// Price grows by 20 per upgrade already bought: 0 upgrades cost 20, 2 cost 60.
    /// </summary>
    public static int PotionMaximumUpgradePrice()
    {
        return ((TactilePlayerData.GetInt("PotionMaximumLevel") + 1)*20);
            
    }
    public static int MaxPotionMaximum()
    {
        return 6;
    }

    #endregion

    #region Accumulated charge giving Kies
    /// <summary>
    /// Adds adj to the running total; a negative adj lowers it.
    /// </summary>
    public static void SetPurchaseKeys(int adj)
    {
        TactilePlayerData.SetInt("PurchaseKeys", TactilePlayerData.GetInt("PurchaseKeys") + adj);
    }
    public static int PurchaseKeys()
    {
        return TactilePlayerData.GetInt("PurchaseKeys");
    }
    #endregion

    #endregion

    #region Max Value

    public static int SkillLevelMax()
    {
        return 30;
    }
    public static int LevelMax()
    {
        return 119;
    }

    #endregion

    #region New Purchase stuff


    public static bool HasPurchaseAutoAttackFaster()
    {
        if (TactilePlayerData.GetInt("AutoAttackFaster") == 0) return false;
        return true;
    }
    public static void PurchaseAutoAttackFaster()
    {
        TactilePlayerData.SetInt("AutoAttackFaster", 1);
    }

    public static bool HasPurchaseMoreEXP()
    {
        if (TactilePlayerData.GetInt("MoreExp") == 0) return false;
        return true;
    }
    public static void PurchaseMoreExp()
    {
        TactilePlayerData.SetInt("MoreExp", 1);
    }

    public static bool HasPurchaseMoreCoins()
    {
        if (TactilePlayerData.GetInt("MoreCoins") == 0) return false;
        return true;
    }
    public static void PurchaseMoreCoins()
    {
        TactilePlayerData.SetInt("MoreCoins", 1);
    }
    #endregion
    #region Default Skill
    /// <summary>
    /// Reads the skill saved under the character name plus Default, or 1 when none is saved;
    /// SetDefaultSkill stores the SkillType as its int value.
    /// </summary>
    public static int DefaultSkill(Characters character)
    {
        if (!TactilePlayerData.HasKey(character.ToString() + "Default"))
        {
            return 1;
        }
        else
        {
            return TactilePlayerData.GetInt(character.ToString() + "Default");
        }
    }
    public static void SetDefaultSkill(Characters character, SkillType skilltype)
    {
        TactilePlayerData.SetInt(character.ToString() + "Default", (int)skilltype);
    }
    #endregion

    #region Arena

    /// <summary>
    /// Points stay in whichever store holds them: with an ArenaPoints key they live in
    /// TactilePlayerData, otherwise in ES2 under the MyArenaPoints tag.
    /// </summary>
    public static int GetArenaPoints()
    {
        if (TactilePlayerData.HasKey("ArenaPoints")){
			return TactilePlayerData.GetInt("ArenaPoints");
		}else{
			return ES2.Load<int>(GetSavePath("MyArenaPoints"));
		}
    }
    /// <summary>
    /// Applies adj and sdj as SaveCoins does, then writes to the same store GetArenaPoints read
    /// from, chosen by the same key test.
    /// </summary>
    public static void SetArenaPoints(int adj, int sdj)
    {
        int points = GetArenaPoints();
        points = points + adj;
        points = points - sdj;
		if (TactilePlayerData.HasKey("ArenaPoints")){
			TactilePlayerData.SetInt("ArenaPoints", points);
		}else{
			ES2.Save<int>(points, GetSavePath("MyArenaPoints"));
		}
    }

    #endregion

    #region Challenge


    public static int GetChallengeTimes(string name)
    {
        return TactilePlayerData.GetInt(name + "Times");
    }
    /// <summary>
    /// Lowers the remaining tries for name by one; ResetChallengeTimes sets them back to 3.
    /// </summary>
    public static void SetChallengeTimes(string name)
    {
        TactilePlayerData.SetInt(name + "Times", GetChallengeTimes(name) - 1);
    }
    public static void ResetChallengeTimes(string name)
    {
		TactilePlayerData.SetInt(name + "Times",3);
    }

    public static int GetChallengeCoolTime(string name)
    {
        return TactilePlayerData.GetInt(name + "CoolTime");
    }
    public static void SetChallengeCoolTime(string name, int time)
    {
        TactilePlayerData.SetInt(name + "CoolTime", time);
    }
    /// <summary>
    /// serverTime is compared with the stored start in the same units, needing 3600 * 24 = 86400:
    /// stored 1000 and serverTime 87400 give exactly 86400, which counts as finished.
    /// </summary>
    public static bool HasCoolTimeFinished(int serverTime, string name)
    {
        int elapsed = serverTime - GetChallengeCoolTime(name);
        if (elapsed >= 3600 * 24)
        {
            return true;
        }
        return false;
    }
    #endregion
    public static bool HasClearLevel(int id)
    {
        if (TactilePlayerData.GetInt("Level" + id + "Clear") == 0) return false;
        return true;
    }
    public static void ClearLevel(int id)
    {
        TactilePlayerData.SetInt("Level" + id + "Clear", 1);
    }

    #region Gift

    /// <summary>
    /// The default status is passed to GetInt, so a key never saved reads as that status, UNCLAIM
    /// unless another is given.
    /// </summary>
    public static GiftStatus getGiftStatus(string key, GiftStatus status = GiftStatus.UNCLAIM)
    {
        return (GiftStatus)TactilePlayerData.GetInt(key, (int)status);
    }
    public static GiftStatus setGiftStatus(string key, GiftStatus status)
    {
        TactilePlayerData.SetInt(key, (int)status);
        return status;
    }


    #endregion

    public static int getPlayerTotalRecharge()
    {
        return TactilePlayerData.GetInt("total_recharge_number");
    }
    /// <summary>
    /// Adds number to the saved total and returns the new total, so callers get it without a second
    /// read.
    /// </summary>
    public static int addPlayerTotalRecharge(int number)
    {
        int now = TactilePlayerData.GetInt("total_recharge_number", 0) + number;
        TactilePlayerData.SetInt("total_recharge_number", now);
        return now;
    }


    /// <summary>
    /// Returns true while the item's key is unset or 0; setHasBuyDiamondItem writes 1, after which
    /// this returns false.
    /// </summary>
    public static bool isHasBuyDiamondItem(int id) {
        return TactilePlayerData.GetInt("diamond_item_" + id) == 0;//这里与游戏相反，没有设置过就等于0
    }
    public static void setHasBuyDiamondItem(int id)
    {
        TactilePlayerData.SetInt("diamond_item_" + id, 1);
    }

    #region Mission


    public static int getMissionStatusByType(TaskType type) {
        // A mission type never saved reads as CantReceive.
        return TactilePlayerData.GetInt("mission_" + type.ToString(), (int)TaskStatus.CantReceive);
    }
    /// <summary>
    /// Returns the stored status as an int so a caller can save and use it in one expression.
    /// </summary>
    public static int setMissionStatusByType(TaskType type,TaskStatus status) {
        TactilePlayerData.SetInt("mission_" + type.ToString(), (int)status);
        return (int)status;
    }

    public static int getMissionProgressByType(TaskType type)
    {
        return TactilePlayerData.GetInt("mission_progress_" + type.ToString(), 0);
    }
    public static int setMissionProgressByType(TaskType type , int progress)
    {
        TactilePlayerData.SetInt("mission_progress_" + type.ToString(), progress);
        return progress;
    }
    #endregion

    #region ranking

    public static int getLastReportRankPower()
    {
        return TactilePlayerData.GetInt("lastReportRankPower", 0);
    }
    public static void setLastReportRankPower(int power)
    {
        TactilePlayerData.SetInt("lastReportRankPower", power);
    }

    public static int getLastReportRankLevel()
    {
        return TactilePlayerData.GetInt("lastReportRankLevel",0);
    }
    public static void setLastReportRankLevel(int level)
    {
        TactilePlayerData.SetInt("lastReportRankLevel", level);
    }
    #endregion

    #region status
    /// <summary>
    /// -1 is returned while no uid has been saved; getPlayerName uses the same default.
    /// </summary>
    public static string getPlayerUid() {
        return TactilePlayerData.GetString("PlayerUid", "-1");
    }
    public static void setPlayerUid(string uid) {
        TactilePlayerData.SetString("PlayerUid", uid);
    }

    public static string getPlayerName() {
        return TactilePlayerData.GetString("PlayerName", "-1");
    }
    public static void setPlayerName(string name) {
        TactilePlayerData.SetString("PlayerName", name);
        user.name = name;
    }

    public static void setPlayerHead(string headName) {
        TactilePlayerData.SetString("PlayerHeadIcon", headName);
    }
    /// <summary>
    /// An unsaved head icon reads as warrior.
    /// </summary>
    public static string getPlayerHead() {
        return TactilePlayerData.GetString("PlayerHeadIcon", "warrior");
    }

    #endregion

    #region ininityBattle
    /// <summary>
    /// Reads 1 when never saved, so a fresh save has one run left.
    /// </summary>
    public static int getToadyLeftInfinityBattleTimes() {
        return TactilePlayerData.GetInt("ToadyLeftInfinityBattleTimes",1);
    }
    public static void setToadyLeftInfinityBattleTimes(int times) {
        TactilePlayerData.SetInt("ToadyLeftInfinityBattleTimes", times);
    }

    public static void setLoginTime()
    {
        TactilePlayerData.SetString("loginTime", loginTime.ToString("yyyy-MM-dd"));
    }
    /// <summary>
    /// Splits the saved text on '-' into year, month and day; a fixed default is parsed when
    /// nothing was saved.
    /// </summary>
    public static System.DateTime getLoginTime()
    {
        string[] parts = TactilePlayerData.GetString("loginTime", "1970-11-11").Split('-');
        return new System.DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
    }


    public static int getCurInfinityBattleStep() {
        return TactilePlayerData.GetInt("curInfinityBattleStep",0);
    }
    public static void setCurInfinityBattleStep(int step) {
        TactilePlayerData.SetInt("curInfinityBattleStep", step);
    }

    /// <summary>
    /// setInfinityPlayerSPHP stores hp then sp joined by a comma, so result[0] is hp and result[1]
    /// is sp: hp 120 and sp 30 are saved as 120,30 and read back as [120, 30]. An unsaved name gets
    /// the large default hp and 0 sp.
    /// </summary>
    public static int[] getInfinityPlayerSPHP(string name) {
        string[] parts = TactilePlayerData.GetString(name + "InfinitySPHP", "9999999,0").Split(',');
        int[] result = new int[2];
        result[0] = int.Parse(parts[0]);
        result[1] = int.Parse(parts[1]);
        return result;
    }
    public static void setInfinityPlayerSPHP(string name, int hp, int sp) {
        TactilePlayerData.SetString(name + "InfinitySPHP", hp + "," + sp);
    }

    public static int getInfinityBattleTotalGold() {
        return TactilePlayerData.GetInt("InfinityBattleTotalGold", 0);
    }
    public static void setInfinityBattleTotalGold(int gold) {
        TactilePlayerData.SetInt("InfinityBattleTotalGold", gold);
    }

    /// <summary>
    /// Writes the default hp and sp text under the Mage, Assassin, Archer and Warrior names and
    /// zeroes the run's total gold.
    /// </summary>
    public static void resetInfinitySPHP() {
        TactilePlayerData.SetString("MageInfinitySPHP",  "9999999,0");
        TactilePlayerData.SetString("AssassinInfinitySPHP", "99999999,0");
        TactilePlayerData.SetString("ArcherInfinitySPHP", "99999999,0");
        TactilePlayerData.SetString("WarriorInfinitySPHP", "99999999,0");

        TactilePlayerData.SetInt("InfinityBattleTotalGold", 0);
    }


    #endregion

    #region AutoFight
    public static bool getAutoFight() {
        // AutoFight reads as off until it is set.
        return TactilePlayerData.GetBool("AutoFight" , false);
    }
    public static void setAutoFight(bool autoFight) {
        TactilePlayerData.SetBool("AutoFight", autoFight);
    }
    #endregion

}
