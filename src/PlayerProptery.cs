using UnityEngine;

/// <summary>
/// A hero's stats (spelled so). Saved per hero under "&lt;Hero&gt;lv" (zero-based level),
/// "&lt;Hero&gt;exp", "&lt;Hero&gt;Unlock" and the points spent on each stat, "&lt;Hero&gt;Str",
/// "...Agi", "...Mag", "...Sta". Each level above 1 gives PointsPerLevel stat points.
/// Derived: hpMax = 10 × stamina + equipment hp; physical damage strength .. 1.5 × strength and
/// magic damage magic .. 1.5 × magic, each plus equipment damage; crit 0.5 % and dodge 0.25 % per
/// agility point (crit plus equipment crit); exp for the next level 100 × lv.
/// </summary>
public class PlayerProptery
{
    public const int PointsPerLevel = 3;

    public Characters character;
    public int baseStr, baseAgi, baseMag, baseSta;

    public int lv;
    public float exp;
    public float targetExp;
    public int spPoints;

    public int strength;
    public int agility;
    public int magic;
    public int stamina;

    public int hp;
    public int hpMax;
    public Vector2 danmage;
    public Vector2 magicDanmage;
    public float critRate;
    public float dodgeRate;

    public ExtraProperty extraProperty = new ExtraProperty();

    /// <summary>
    /// Builds the hero from its base stats and its save. flag is not used (callers pass false).
    /// </summary>
    public PlayerProptery(Characters c, int str, int agi, int mag, int sta, bool flag)
    {
        character = c;
        baseStr = str;
        baseAgi = agi;
        baseMag = mag;
        baseSta = sta;
        RefreshData();
    }

    /// <summary>
    /// Saved value of the hero; for lv it is the zero-based level.
    /// </summary>
    public static int GetInt(Characters c, PlayerKeyType type)
    {
        return TactilePlayerData.GetInt(c.ToString() + type.ToString(), 0);
    }

    string key(string name)
    {
        return character.ToString() + name;
    }

    /// <summary>
    /// Re-reads the save and recomputes every stat; hp is refilled to hpMax.
    /// </summary>
    public void RefreshData()
    {
        lv = GetInt(character, PlayerKeyType.lv) + 1;
        exp = TactilePlayerData.GetInt(key("exp"), 0);
        targetExp = 100 * lv;

        int addStr = TactilePlayerData.GetInt(key("Str"), 0);
        int addAgi = TactilePlayerData.GetInt(key("Agi"), 0);
        int addMag = TactilePlayerData.GetInt(key("Mag"), 0);
        int addSta = TactilePlayerData.GetInt(key("Sta"), 0);
        spPoints = (lv - 1) * PointsPerLevel - (addStr + addAgi + addMag + addSta);

        strength = baseStr + addStr + extraProperty.str;
        agility = baseAgi + addAgi + extraProperty.agi;
        magic = baseMag + addMag + extraProperty.mag;
        stamina = baseSta + addSta + extraProperty.sta;

        // Skill03 is a passive bonus of its value % on one stat (SkillInfoData.description), so
        // PlayerSkillSwitch recomputes the hero after upgrading it.
        SkillData passive = new SkillData(character, SkillType.Skill03);
        if (!passive.isLock)
        {
            float mult = 1 + passive.skill;
            switch (character)
            {
                case Characters.Warrior:
                    stamina = (int)System.Math.Round(stamina * mult);
                    break;
                case Characters.Archer:
                    agility = (int)System.Math.Round(agility * mult);
                    break;
                case Characters.Mage:
                    magic = (int)System.Math.Round(magic * mult);
                    break;
                case Characters.Assassin:
                    strength = (int)System.Math.Round(strength * mult);
                    break;
            }
        }

        hpMax = 10 * stamina + extraProperty.hp;
        hp = hpMax;
        danmage = new Vector2(strength, strength * 1.5f) + extraProperty.danmage;
        magicDanmage = new Vector2(magic, magic * 1.5f) + extraProperty.magicDanmage;
        critRate = agility * 0.5f + extraProperty.cirtRate;
        dodgeRate = agility * 0.25f;
    }

    /// <summary>
    /// Sets the bonus of the worn equipment and recomputes the stats.
    /// </summary>
    public void SetExtraProperty(ExtraProperty property)
    {
        extraProperty = property;
        RefreshData();
    }

    /// <summary>
    /// hpMax / 10 + mean physical damage + mean magic damage + crit + dodge.
    /// </summary>
    public int getCombatPower()
    {
        float power = hpMax / 10f
            + (danmage.x + danmage.y) / 2
            + (magicDanmage.x + magicDanmage.y) / 2
            + critRate + dodgeRate;
        return (int)power;
    }

    /// <summary>
    /// The Warrior is unlocked from the start; the others once bought.
    /// </summary>
    public bool IsUnlock()
    {
        return character == Characters.Warrior || TactilePlayerData.GetInt(key("Unlock"), 0) == 1;
    }

    public void UnlockPlayer()
    {
        TactilePlayerData.SetInt(key("Unlock"), 1);
    }

    /// <summary>
    /// Coins: Archer 2000 (the tutorial's grant), Mage 5000, Assassin 10000.
    /// </summary>
    public int UnlockPrice()
    {
        switch (character)
        {
            case Characters.Archer:
                return 2000;
            case Characters.Mage:
                return 5000;
            case Characters.Assassin:
                return 10000;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Gives back every spent point; the stats return to the base values passed in.
    /// </summary>
    public void ResetSp(int str, int agi, int mag, int sta)
    {
        baseStr = str;
        baseAgi = agi;
        baseMag = mag;
        baseSta = sta;
        TactilePlayerData.SetInt(key("Str"), 0);
        TactilePlayerData.SetInt(key("Agi"), 0);
        TactilePlayerData.SetInt(key("Mag"), 0);
        TactilePlayerData.SetInt(key("Sta"), 0);
        RefreshData();
    }

    public void AddStr()
    {
        addPoint("Str");
    }

    public void AddAgi()
    {
        addPoint("Agi");
    }

    public void AddMag()
    {
        addPoint("Mag");
    }

    public void AddSta()
    {
        addPoint("Sta");
    }

    /// <summary>
    /// Spends one stat point, if there is one.
    /// </summary>
    void addPoint(string stat)
    {
        if (spPoints <= 0)
        {
            return;
        }
        TactilePlayerData.SetInt(key(stat), TactilePlayerData.GetInt(key(stat), 0) + 1);
        RefreshData();
    }
}
