/*
 * Holds the equipment table and the player's owned pieces. The constructor fills EquipData rows by
 * reflection from the decrypted table, indexes each by id, by model name and by model name plus
 * "(Clone)", groups them by EquipType, then restores the owned list. Owned pieces are tracked
 * twice: an AES-encrypted JSON list of Ids under "myEquipList", and each MyEquip's own record
 * under "myEquip_" plus its Id. creatNewEquip and delMyEquip keep both stores in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;


/// <summary>
/// One equipment row; field names must match the table's keys, because the manager sets them by
/// name.
/// </summary>
public class EquipData : IComparable<EquipData>{
	public int id;
	public string name;
	public string model;
	public int danmageDown;
	public int danmageUp;
	public int magicDanmageDown;
	public int magicDanmageUp;
	public int hp;
	public int str;
	public int agi;
	public int mag;
	public int sta;
	public int expMult;
	public int cirtRate;
	public int equipExp;
	public string[] careers;
	public EquipType equipType;
	public int quality;
	
	private GameObject _equipCube;
	
	/// <summary>
	/// Returns the cached prefab itself, not a copy, after running Init on its Equips component;
	/// the prefab must exist under Resources/Equips.
	/// </summary>
	public GameObject getEquipCube(){
		GameObject equipCube = DataRead.getInstance ().getGameObj ("Equips/" + this.model);
		Equips eqip = equipCube.GetComponent<Equips> ();
		eqip.Init ();
		return equipCube;
	}
	
	public Equips getEquips(){
		return getEquipCube ().GetComponent<Equips>();
	}
	
	public GameObject getEquipCubeClone(){
		GameObject clone = GameObject.Instantiate (getEquipCube());
		Equips eqip = clone.GetComponent<Equips> ();
		eqip.Init ();
		return clone;
	}
	
	public Sprite getEquipIconSprite(){
		return this.getEquipCube ().GetComponent<SpriteRenderer> ().sprite;
	}

	//排序规则，根据经验
	public int CompareTo(EquipData obj)
	{
		if (obj.equipExp > this.equipExp) {
			return -1;
		} else if (obj.equipExp < this.equipExp) {
			return 1;
		} else {
			return 0;
		}
	}
}

public class EquipDataManager{
	private Dictionary<int , EquipData> _idMap;
	private Dictionary<string , EquipData> _modelMap;
	private Dictionary<EquipType , List<EquipData>> _typeListDic;
	
	private List<string> _myEquipList;
	private Dictionary<string , MyEquip> _myEquipDic;
	public EquipDataManager( Hashtable data){
		_idMap = new Dictionary<int, EquipData> ();
		_modelMap =  new Dictionary<string, EquipData> ();
		_typeListDic = new Dictionary<EquipType, List<EquipData>> ();
		foreach (DictionaryEntry de in data){
			Hashtable ha = ObjectConvertor<object>.Object2Hashtable(de.Value);
			EquipData equipData = new EquipData();
			Type equipDataType = equipData.GetType();
			foreach(DictionaryEntry equipDataTemp in ha){
				// Every key in a row must name a public field of EquipData and its value must
				// already have that field's type, or this line throws.
				equipDataType.GetField(equipDataTemp.Key.ToString()).SetValue(equipData, equipDataTemp.Value); 
			}
			// A later row with the same id or model replaces the earlier one in the maps, while
			// both stay in the type list.
			_idMap[equipData.id] = equipData;
			_modelMap[equipData.model] = equipData;
			// The "(Clone)" entry lets a lookup by the name of an instantiated object find its
			// row.
			_modelMap[equipData.model + "(Clone)"] = equipData;
			if(!_typeListDic.ContainsKey(equipData.equipType)){
				_typeListDic[equipData.equipType] = new List<EquipData>();
			}
			_typeListDic[equipData.equipType].Add(equipData);
		}
		getMyEquipListInit ();
	}
	
	
	public List<EquipData> getEquipTypeList(EquipType equipType){
		// Sorts the cached list in place and returns it, so callers get the shared list; an
		// EquipType with no rows throws KeyNotFoundException.
		List<EquipData> resList = _typeListDic [equipType];
		resList.Sort ();
		return resList;
	}
	public  int[] getEquipTypeIdList(EquipType equipType){
		List<EquipData> resList = getEquipTypeList (equipType);
		List<int> idList = new List<int>();
		for(int i = 0,len = resList.Count;i<len;i++){
			idList.Add(resList[i].id);
		}
		return idList.ToArray();	
	}
	public EquipData getEquipDataByModel(string modelName)
	{
		if(_modelMap.ContainsKey(modelName)){
			return _modelMap[modelName];
		}
		return null;
	}
	public EquipData getEquipDataById(int id)
	{
		
		if(_idMap.ContainsKey(id)){
			return _idMap[id];	
		}
		return null;
	}
	
	/// <summary>
	/// New pieces get a fresh Guid as Id. The Id is added to the list before saveMyEquipData runs,
	/// because that method writes only Ids already listed.
	/// </summary>
	public MyEquip creatNewEquip(string modelName){
		MyEquip resEquip = new MyEquip();
		resEquip.Id = Guid.NewGuid().ToString();
		resEquip.upExp = 0;
		resEquip.equipModel = modelName;
		_myEquipDic [resEquip.Id] = resEquip;
		_myEquipList.Add (resEquip.Id);
		saveMyEquipList ();
		resEquip.saveMyEquipData ();
		return resEquip;
	}
	
	public void delMyEquip(string id){
		if (_myEquipList.Contains (id)) {
			// A piece whose data failed to load is only in the list.
			if (_myEquipDic.ContainsKey (id)) {
				_myEquipDic [id].delMyEquipData ();
			}
			_myEquipList.Remove(id);
			_myEquipDic.Remove(id);
			saveMyEquipList ();
		}
	}
	
	public MyEquip getMyEquip(string id){
		if (_myEquipDic.ContainsKey (id)) {
			return _myEquipDic [id];
		}
		return null;
	}
	
	public bool hasMyEquipById(string id){
		if (_myEquipList.Contains(id)) {
			return true;
		}
		return false;
	}
	
	private void saveMyEquipList(){
		string res = JsonConvertor<List<string>>.Object2Json (this._myEquipList);
		res = AES.AESEncrypt (res);
		TactilePlayerData.SetString ("myEquipList", res);
	}
	
	private void getMyEquipListInit(){
		
		string json = TactilePlayerData.GetString ("myEquipList",null);
		_myEquipDic = new Dictionary<string, MyEquip>();
		if (json == null || json.Length == 0) {
			_myEquipList = new List<string>();
		} else {
			json = AES.AESDecrypt(json);
			_myEquipList = JsonConvertor<string>.Json2ObjectGroup(json);
			
			for(int i = 0 ,len = _myEquipList.Count;i < len;i++){
				string equipId = _myEquipList[i];
				// Ids whose record is missing or empty stay in the list but get no dictionary
				// entry, so getMyEquip returns null for them.
				MyEquip myEquip = MyEquip.getMyEquipData(equipId);
				if(myEquip != null){
					_myEquipDic[equipId] = myEquip;
				}
			}
		}
	}
}
