/*
 * Describes one piece of equipment. Its data is looked up by the GameObject's name, which serves
 * as the model key. Init copies that EquipData into the public fields once, from Awake or lazily
 * through equipData; the null check makes later calls do nothing. Start then zeroes sell, which
 * runs after Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Equips : MonoBehaviour
{
    public bool enableTest = false;

    public string name;
    public List<ItemNameLocalization> localizations;

    public string SpineName;

    public EquipType equipType;

    public List<Characters> classType;

    public EquipColorType colorType;

    public ExtraProperty propertys;

    public int sell;

    public int level;

    public string model;

    void Awake()
    {
        Init();
    }

    void Start()
    {
        sell = 0;
    }

    private EquipData _equipData;
    public void Init()
    {
        if(_equipData == null)
        {
            string id = gameObject.name;
            _equipData = DataRead.getInstance().getEquipDataManager().getEquipDataByModel(id);

            model = _equipData.model;
            name = _equipData.name;

            colorType = (EquipColorType)_equipData.quality;
          
            // Clearing first discards any classes set in the inspector, so only the loaded careers
            // remain.
            classType.Clear();
            for(int i = 0, end = _equipData.careers.Length; i < end; ++i)
            {
                // Each career entry is converted with Convert.ToInt32 and cast to the Characters
                // enum.
                classType.Add((Characters)(Convert.ToInt32(_equipData.careers[i])));
            }

            propertys.danmage.x = _equipData.danmageDown;
            propertys.danmage.y = _equipData.danmageUp;
            propertys.magicDanmage.x = _equipData.magicDanmageDown;
            propertys.magicDanmage.y = _equipData.magicDanmageUp;
            propertys.hp = _equipData.hp;
            propertys.cirtRate = _equipData.cirtRate;
            propertys.expMult = _equipData.expMult;
            propertys.str = _equipData.str;
            propertys.agi = _equipData.agi;
            propertys.mag = _equipData.mag;
            propertys.sta = _equipData.sta;
        }
    }

    /// <summary>
    /// Calls Init on first access if it has not run yet, so callers can read this before Awake.
    /// </summary>
    public EquipData equipData
    {
        get
        {
            if(_equipData == null)
            {
                Init();
            }
            return _equipData;
        }
    }

    //装备装备道具
    public void EquipItem(Characters character)
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            if (player.name == character.ToString())
            {
                return;
            }
        }
    }

    public void RemoveItem(Characters character)
    {
    }

    void Update()
    {
    }

}
