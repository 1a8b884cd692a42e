/*
 * Lazy singleton that loads the game's encrypted JSON tables from Resources on first request and
 * caches one manager object per table. Each table getter builds its manager once through
 * readStringFile, which loads the TextAsset under "Data/", AES-decrypts it and parses it to a
 * Hashtable for the manager's constructor. It also caches sprites and prefabs by key and grants
 * rewards through AddResource. MyEquip, also here, is one owned equipment piece saved as JSON in
 * TactilePlayerData, whose level and stats are derived from its upgrade experience through
 * UpEquipDataManager.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
public class DataRead{
	public const bool isWorking = true;


	#region 数据管理器
	private EquipDataManager _equipDataManager; //装备数据管理器
	private MonsterDataManager _monsterDataManager; //怪物数据管理器
	private PassDataManager _passDataManager; //关卡数据管理器
	private UpEquipDataManager _upEquipDataManager; //强化数据管理器
	private SkillInfoDataManager _skillInfoDataManager; //技能数据管理器
	private BackpackManager _backpackManager; //背包管理器
	private PlayerEquipManager _playerEquipManager; //玩家装备管理器
	private ShopDataManager _shopDataManager; //商店数据管理器
	private SignDataManager _signDataManager; //签到数据管理器
	private PotionsDataManager _potionsDataManager; //药剂数据管理器
	private GiftDataManager _giftDataManager; //合成数据管理器
	private PayPackageDataManager _payPackageDataManager; //礼包管理器
	private PetUpDataManager _petUpDataManager; //宠物升级数据管理器
	private OtherDataManager _otherDataManager; //其他数据管理器
	private PayKeyDataManager _payKeyDataManager; //充值钥匙数据
	private TaskDataManager _taskDataManager; 
	#endregion
	
    //单例模式
    private static DataRead _dataRead = null;
    /// <summary>
    /// Creates the instance on first call; after ClearAll the next call builds a fresh one with
    /// empty caches.
    /// </summary>
    public static DataRead getInstance()
    {
        if (_dataRead == null)
        {
            _dataRead = new DataRead();
        }
        return _dataRead;
    }


	public DataRead()
	{

		_spriteDict = new Dictionary<string, Sprite> ();
		_gameObjDict = new Dictionary<string, GameObject> ();
	}


	/// <summary>
	/// Only the static reference is dropped; managers already handed out keep working, and the next
	/// getInstance reloads every table on demand.
	/// </summary>
	public void  ClearAll(){
		_dataRead = null;
	}
	
	//读取字符换文本
	private Hashtable readStringFile(string fileName){
		// A missing asset leaves textAsset null and the next line throws, so every table name
		// passed in must exist under Resources/Data.
		TextAsset textAsset = (TextAsset)Resources.Load ("Data/"+fileName);
		//解码
		string json = AES.AESDecrypt (textAsset.text);
		return JsonConvertor<Hashtable>.Json2Object(json);
	}
	
	//读取装备数据
	private void readEquipData(){
		Hashtable hash = readStringFile ("equip");		
		_equipDataManager = new EquipDataManager (hash);
	}
	//得到装备数据管理器
	public EquipDataManager getEquipDataManager(){
		// Loading and decrypting happen once per DataRead instance; every later call returns the
		// same manager.
		if (_equipDataManager == null) {
			readEquipData();
		}		
		return _equipDataManager;
	}
	
	//读取怪物数据
	private void readMonsterData(){
		Hashtable hash = readStringFile ("monster");		
		_monsterDataManager = new MonsterDataManager (hash);
	}
	public MonsterDataManager getMonsterDataManager(){
		if (_monsterDataManager == null) {
			readMonsterData();
		}		
		return _monsterDataManager;
	}
	
	//读取关卡数据
	private void readPassData(){
		Hashtable hash = readStringFile ("pass");
		_passDataManager = new PassDataManager (hash);
	}
	public PassDataManager getPassDataManager(){
		if (_passDataManager == null) {
			readPassData();
		}		
		return _passDataManager;
	}
	
	//读取技能数据
	private void readSkillData(){
		Hashtable hash = readStringFile ("skill");
		_skillInfoDataManager = new SkillInfoDataManager (hash);
	}
	public SkillInfoDataManager getSkillInfoDataManager(){
		if (_skillInfoDataManager == null) {
			readSkillData();
		}		
		return _skillInfoDataManager;
	}
	private void readUpEquipData(){
		Hashtable hash = readStringFile ("upEquip");
		_upEquipDataManager = new UpEquipDataManager (hash);
	}
	public UpEquipDataManager getUpEquipDataManager(){
		if (_upEquipDataManager == null) {
			readUpEquipData();
		}		
		return _upEquipDataManager;
	}
	private void readShopData(){
		Hashtable hash = readStringFile ("shop");
		_shopDataManager = new ShopDataManager (hash);
	}
	public ShopDataManager getShopDataManager(){
		if (_shopDataManager == null) {
			readShopData();
		}		
		return _shopDataManager;
	}
	private void readSignData(){
		Hashtable hash = readStringFile ("sign");
		_signDataManager = new SignDataManager (hash);
	}
	public SignDataManager getSignDataManager(){
		if (_signDataManager == null) {
			readSignData();
		}		
		return _signDataManager;
	}
	
	private void readPotionsData(){
		Hashtable hash = readStringFile ("potions");
		_potionsDataManager = new PotionsDataManager (hash);
	}
	public PotionsDataManager getPotionsDataManager(){
		if (_potionsDataManager == null) {
			readPotionsData();
		}		
		return _potionsDataManager;
	}
	private void readGiftData(){
		Hashtable hash = readStringFile ("gift");
		_giftDataManager = new GiftDataManager (hash);
	}
	public GiftDataManager getGiftDataManager(){
		if (_giftDataManager == null) {
			readGiftData();
		}		
		return _giftDataManager;
	}
	
	private void readPayPackageData(){
		Hashtable hash = readStringFile ("payPackage");
		_payPackageDataManager = new PayPackageDataManager(hash);
	}
	public PayPackageDataManager getPayPackageDataManager(){
		if (_payPackageDataManager == null) {
			readPayPackageData();
		}		
		return _payPackageDataManager;
	}

	private void readPetUpData(){
		Hashtable hash = readStringFile ("petUp");
		_petUpDataManager = new PetUpDataManager(hash);
	}
	public PetUpDataManager getPetUpDataManager(){
		if (_petUpDataManager == null) {
			readPetUpData();
		}		
		return _petUpDataManager;
	}

	private void readPayKeyData(){
		Hashtable hash = readStringFile ("payKey");
		_payKeyDataManager = new PayKeyDataManager(hash);
	}
	public PayKeyDataManager getPayKeyDataManager(){
		if (_payKeyDataManager == null) {
			readPayKeyData();
		}		
		return _payKeyDataManager;
	}

	private void readTaskData()
	{
		Hashtable hash = readStringFile ("task");
		_taskDataManager = new TaskDataManager (hash);
	}

	public TaskDataManager getTaskDataManager()
	{
		if (_taskDataManager == null) {
			readTaskData();
		}		
		return _taskDataManager;
	}

	/// <summary>
	/// Building the backpack also calls allPutInOldIndex on the upgrade table, once, at first
	/// access, which loads that table too if needed.
	/// </summary>
	public BackpackManager getBackpackManager(){
		if (_backpackManager == null) {
			_backpackManager = new BackpackManager();
			getUpEquipDataManager().allPutInOldIndex();
		}
		return _backpackManager;
	}
	
	public PlayerEquipManager getPlayerEquipManager(){
		if (_playerEquipManager == null) {
			_playerEquipManager = new PlayerEquipManager();
		}
		return _playerEquipManager;
	}
	public OtherDataManager getOtherDataManager(){
		if (_otherDataManager == null) {
			_otherDataManager = new OtherDataManager();
		}
		return _otherDataManager;
	}

	private Dictionary<string, Sprite> _spriteDict; 
	//通过标记得到图片
	public Sprite getImageSprite(string key){
		EquipData equipData = getEquipDataManager ().getEquipDataByModel(key);
		if (equipData != null) {
			return equipData.getEquipIconSprite();
		}else{
			MonsterData monsterData = getMonsterDataManager().getMonsterDataByModel(key);
			if(monsterData != null){
				return monsterData.getMonsterIconSprite();
			}
		}
		if (_spriteDict.ContainsKey (key)) {
			return _spriteDict [key];
		} else {
			// The prefab must carry a SpriteRenderer for its sprite to be read.
			GameObject prefab = Resources.Load<GameObject> ("Images/" + key);
			if (prefab != null) {
				_spriteDict.Add (key, prefab.GetComponent<SpriteRenderer> ().sprite);
				return _spriteDict [key];
			}
		}
		return null;
	}

	private Dictionary<string, GameObject> _gameObjDict;

	public GameObject getGameObj(string key)
	{
		// Loaded prefabs are cached by their full Resources path; a failed load is not cached, so
		// it is tried again on the next call and returns null.
		if (_gameObjDict.ContainsKey (key)) {
			return _gameObjDict [key];
		} else {
			GameObject _gameObj = Resources.Load<GameObject> (key);
			if (_gameObj) {
				GameObject.DontDestroyOnLoad (_gameObj);
				_gameObjDict [key] = _gameObj;
			}
			return _gameObj;
		}

	}

	/// <summary>
	/// Grants number units of one reward. Gold and diamonds go through PlayerData with unknown cost
	/// tags, Potions and Equip first look up itemId in their table, and any other item type is
	/// ignored.
	/// </summary>
	public void AddResource(ItemType itemType, int itemId, int number)
	{
		
		switch (itemType) {
		case ItemType.Gold:
			PlayerData.SaveCoins (number, 0, GoldCost.UNKNOWN, null);
			break;
		case ItemType.Diamond:
			PlayerData.SaveDiamonds (number, 0, DiamondCost.UNKNOWN, null);
			break;
		case ItemType.Potions:
			PotionsData potionsData = getPotionsDataManager ().getPotionsData (itemId);
			PotionManager.SetPotionCount (potionsData.potionsType, number, 0);
			break;
		case ItemType.Equip:
			// An id missing from the equipment table gives null here, so the model access on the
			// next line throws.
			EquipData equipData = getEquipDataManager ().getEquipDataById (itemId);
			InvertroyManager.AddItem (equipData.model,number);
			break;
		default:
			break;
		}

					
		
	}

	
}

/// <summary>
/// One owned equipment piece: model name, a unique Id and accumulated upgrade experience,
/// serialised under the names in its JsonSerializable attributes.
/// </summary>
public class MyEquip{
	
	private EquipData _equipData;
	[JsonSerializable("equipModel")]
	public string equipModel { get; set;}
	[JsonSerializable("Id")]
	public string Id { get; set;}
	[JsonSerializable("upExp")]
	public int upExp { get; set;}
	public EquipData getEquipData(){
		// The row is cached after the first lookup, but the shared test instance has Id "test" and
		// its model can change between calls, so it is looked up every time.
		if (_equipData == null || this.Id == "test") {
			_equipData = DataRead.getInstance ().getEquipDataManager ().getEquipDataByModel (equipModel);
		}
		return _equipData;
	}

	private static MyEquip _testEquip;
	/// <summary>
	/// Returns one shared instance reset to zero upgrade experience with the given model; the next
	/// call overwrites it, so callers should not hold on to it.
	/// </summary>
	public static MyEquip getTestMyEquip(string modelName){
		if (_testEquip == null) {
			_testEquip = new MyEquip ();
		}
		_testEquip.equipModel = modelName;
		_testEquip.upExp = 0 ;
		_testEquip.Id = "test";
		return _testEquip;
	}
	
	/// <summary>
	/// A separate copy with another upExp, for previewing stats at a different experience without
	/// changing this piece.
	/// </summary>
	public MyEquip testMyEquip(int testUpExp){
		return new MyEquip (){Id = this.Id,upExp = testUpExp,equipModel = this.equipModel};
	}
	
	/// <summary>
	/// Adds and persists at once; saveMyEquipData writes only if the Id is in the owned list.
	/// </summary>
	public void addExp(int addExpValue){
		upExp += addExpValue;
		saveMyEquipData ();
	}
	
	public ExtraProperty getProperty(){
		
		EquipData equipData = getEquipData ();
		return getProperty (equipData,level);
	}
	
	/// <summary>
	/// Starts from the base stats and compounds one percentage step per level, rounding up after
	/// each step. Example: base hp 100 with getAddPro of 50 for levels 1 and 2 gives 150, then 225;
	/// a base of 3 at 50 gives 4.5, rounded up to 5. At level 0 the base values come back
	/// unchanged.
	/// </summary>
	public static ExtraProperty getProperty(EquipData equip,int level){
		
		ExtraProperty resProperty = new ExtraProperty ();
		resProperty.Init (equip);
		for (int i=1;i<=level;i++) {
			float rate = getAddPro(i) / 100f + 1;
			resProperty.danmage.x = (float)System.Math.Ceiling(resProperty.danmage.x * rate);
			resProperty.danmage.y = (float)System.Math.Ceiling(resProperty.danmage.y * rate);
			resProperty.magicDanmage.x = (float)System.Math.Ceiling(resProperty.magicDanmage.x * rate);
			resProperty.magicDanmage.y = (float)System.Math.Ceiling(resProperty.magicDanmage.y * rate);
			resProperty.hp = (int)System.Math.Ceiling(resProperty.hp * rate );
			resProperty.cirtRate = (float)System.Math.Ceiling(resProperty.cirtRate * rate);
			resProperty.expMult = (float)System.Math.Ceiling(resProperty.expMult * rate);
			resProperty.str = (int)System.Math.Ceiling(resProperty.str * rate);
			resProperty.agi = (int)System.Math.Ceiling(resProperty.agi * rate);
			resProperty.mag = (int)System.Math.Ceiling(resProperty.mag * rate);
			resProperty.sta = (int)System.Math.Ceiling(resProperty.sta * rate);
		}
		return resProperty;
	}
	
	public int totalExp{
		get
		{
			// The model's base experience plus experience earned by upgrading; convertExp returns
			// the same value as an int.
			int thisEquipExp = getEquipData().equipExp;
			return thisEquipExp + upExp;
		}
	}
	
	public int convertExp {
		get{
			return (int)(totalExp * 1f);
		}
	}
	
	public int level{
		get
		{
			// Level comes from upExp alone, looked up per quality in the upgrade table; the
			// model's base equipExp does not count.
			return DataRead.getInstance ().getUpEquipDataManager ().getLevel (getEquipData ().quality ,upExp);
		}
	}
	public int maxLevel{
		get
		{
			return DataRead.getInstance ().getUpEquipDataManager ().getMaxLevel ();
		}
	}
	
	/// <summary>
	/// 升级 还需 经验
	/// </summary>
	/// <value>The up level need exp.</value>
	public int upLevelNeedExp{
		get {
			return DataRead.getInstance()
				.getUpEquipDataManager().getLevelUpExp(getEquipData().quality ,level);
		}
	}
	
	/// <summary>
	/// Experience inside the current level: upExp minus getTotalUpExp for the previous level; at
	/// level 1 or below all of upExp counts.
	/// </summary>
	public int currentLevelExp{
		get
		{
			int lv = level;
			if(lv <= 1){
				return upExp;
			}
			return upExp - DataRead.getInstance ().getUpEquipDataManager ().getTotalUpExp (getEquipData().quality,lv - 1);
		}
	}
	
	
	/// <summary>
	/// Remaining experience to the next level: getTotalUpExp at the current level minus upExp, or 0
	/// once maxLevel is reached.
	/// </summary>
	public int upAlsoNeedExp{
		get {
			int lv = level;
			if(lv >= maxLevel)
			{
				return 0;
			}
			return DataRead.getInstance().getUpEquipDataManager().getTotalUpExp(getEquipData().quality ,lv) - upExp;
		}
	}
	
	
	public static int getAddPro(int level){
		return DataRead.getInstance ().getUpEquipDataManager ().getAddPro (level);
	}
	
	/// <summary>
	/// A piece whose Id is not in EquipDataManager's owned list, such as the shared test instance,
	/// is not written.
	/// </summary>
	public void saveMyEquipData(){
		if (DataRead.getInstance ().getEquipDataManager ().hasMyEquipById (Id)) {
			string json = JsonSerializer.ObjectToHashtable(this).toJson();
			TactilePlayerData.SetString (getKey(Id), json);
		}
	}
	public void delMyEquipData(){
		TactilePlayerData.DeleteKey (getKey(Id));
	}
	
	public static MyEquip getMyEquipData(string id){
		
		// The key checked here is the same one getKey builds; a stored empty string also yields
		// null.
		if (TactilePlayerData.HasKey (("myEquip_"+id))) {
			string json = TactilePlayerData.GetString(getKey(id),null);
			if(json != null && json.Length > 0){
				return JsonSerializer.HashtableToObject<MyEquip>(MiniJsonExtensions.hashtableFromJson(json));
			}
		}
		return null;
	}
	
	private static string getKey(string id){
		return "myEquip_" + id;
	}
}
