using UnityEngine;

/// <summary>
/// Stat bonuses of one equipment piece, or the sum over everything a character wears.
/// </summary>
[System.Serializable]
public class ExtraProperty
{
    public Vector2 danmage;
    public Vector2 magicDanmage;
    public int hp;
    public int str;
    public int agi;
    public int mag;
    public int sta;
    public float cirtRate;
    public float expMult;

    /// <summary>
    /// Copies the base stats of the table row, as Equips.Init does.
    /// </summary>
    public void Init(EquipData equipData)
    {
        danmage.x = equipData.danmageDown;
        danmage.y = equipData.danmageUp;
        magicDanmage.x = equipData.magicDanmageDown;
        magicDanmage.y = equipData.magicDanmageUp;
        hp = equipData.hp;
        cirtRate = equipData.cirtRate;
        expMult = equipData.expMult;
        str = equipData.str;
        agi = equipData.agi;
        mag = equipData.mag;
        sta = equipData.sta;
    }

    public void add(ExtraProperty other)
    {
        danmage += other.danmage;
        magicDanmage += other.magicDanmage;
        hp += other.hp;
        str += other.str;
        agi += other.agi;
        mag += other.mag;
        sta += other.sta;
        cirtRate += other.cirtRate;
        expMult += other.expMult;
    }
}
