/*
 * Fills an equipment info panel. The name gets an upgrade suffix and a quality colour, each
 * positive stat becomes one text line, and a class line is added. The panel height then grows by
 * 30 for each stat line beyond three. Display(Equips) wraps the model in a test MyEquip and reuses
 * the MyEquip path. Every Display call first swaps the label strings for Chinese ones through
 * Localization. Awake must run before Display because it caches the RectTransform and its starting
 * size.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EquipDisplayer : MonoBehaviour
{
    public bool isTip = false;

    private RectTransform myTransform;
    private Vector2 startSize;

    public Text nameText;
    public Text mainPropText;
    public Text extraPropText;
    public Text classText;

    public List<Color> colors;

    private Equips equips;

    private int lineCount;

    private string _hp = " HP";
    private string _crit = "CritRate";
    private string _exp = " Exp";
    private string _str = " Strength";
    private string _agi = " Agility";
    private string _mag = " Intellect";
    private string _sta = " Stamina";
    private string _class = "Class: ";
    private string _warrior = " Warrior";
    private string _archer = " Archer";
    private string _mage = " Mage";
    private string _assassin = " Assassin";
    private string _all = " All";

    private string _sell = "Sell: ";
    private string _lv = "Lv";

    void Awake()
    {
        myTransform = GetComponent<RectTransform>();
        startSize = myTransform.sizeDelta;
    }

    /// <summary>
    /// Builds a MyEquip from the model name only, so level and the other per-item values come from
    /// getTestMyEquip.
    /// </summary>
    public void Display(Equips equip)
    {
        MyEquip myEquip = MyEquip.getTestMyEquip(equip.model);
        Display(myEquip);
    }

    public void Display(MyEquip equip)
    {
        Localization();
        ExtraProperty property = equip.getProperty();
        equips = equip.getEquipData().getEquips();
        if(equip.level > 1)
        {
            // The shown suffix is one less than the level, so level 3 displays "+2" and level 1
            // shows no suffix.
            nameText.text = equips.name + "  +" + (equip.level - 1);
        }
        else
        {
            nameText.text = equips.name;
        }
        if(equip.level == equip.maxLevel)
        {
            nameText.text += "(Max)";
        }

        // Colour types are counted from 1, so a colorType of 1 picks colors[0]; the list needs an
        // entry for every colour type in use.
        nameText.color = colors[(int)(equips.colorType) - 1];

        // The count is reset here because SwitchProperty only ever increments it.
        lineCount = 0;
        mainPropText.text = SwitchProperty(property);
        // The convertible-experience text has no trailing newline and is not counted in lineCount.
        mainPropText.text += "可转化经验:" + equip.convertExp;

        if (equips.colorType <= EquipColorType.白色)
        {
            mainPropText.text += "\n该装备不可强化";
        }
            
        // For example, 5 stat lines make the panel 60 taller than its start size, and a single
        // line makes it 60 shorter.
        myTransform.sizeDelta = new Vector2(startSize.x, startSize.y + 30 * (lineCount - 3));
        classText.text = ClassText(equips);
    }

    /// <summary>
    /// Items of type Strengthen get a fixed label. Any other item lists its classes in list order,
    /// and four or more entries collapse to the "all classes" label. Duplicate entries are
    /// repeated, and values other than the four named classes add nothing.
    /// </summary>
    public string ClassText(Equips equip)
    {
        if (equip.equipType != EquipType.Strengthen)
        {
            string classText = _class;
            if (equip.classType.Count >= 4)
            {
                classText += _all;
            }
            else
            {
                for (int i = 0; i < equip.classType.Count; i++)
                {
                    if (equip.classType[i] == Characters.Warrior)
                    {
                        classText += _warrior;
                    }
                    if (equip.classType[i] == Characters.Archer)
                    {
                        classText += _archer;
                    }
                    if (equip.classType[i] == Characters.Mage)
                    {
                        classText += _mage;
                    }
                    if (equip.classType[i] == Characters.Assassin)
                    {
                        classText += _assassin;
                    }
                }
            }
            return classText;
        }
        else
        {
            return "可用于装备强化";
        }
    }

    public void Localization()
    {
        _hp = " 生命值";
        _crit = " 爆击率";
        _exp = " 经验值";
        _str = " 力量";
        _agi = " 敏捷";
        _mag = " 智力";
        _sta = " 耐力";
        _class = "职业：";
        _warrior = " 战士";
        _archer = " 弓箭手";
        _mage = " 法师";
        _sell = "出售：";
        _assassin = " 刺客";
        _all = "所有职业";
        _lv = "Lv";
    }

    /// <summary>
    /// Each field above zero adds one line and increments lineCount, while zero or negative fields
    /// are skipped. Physical damage wins over magic damage, so the magic range appears only when
    /// the physical minimum is not positive.
    /// </summary>
    public string SwitchProperty(ExtraProperty property)
    {
        string content = string.Empty;

        if (property.danmage.x > 0)
        {
            content += "伤害:" + property.danmage.x.ToString("0") + " - " + property.danmage.y.ToString("0")+"\n";
            lineCount++;
        }
        else
        {
            if (property.magicDanmage.x > 0)
            {
                content += "伤害:" + property.magicDanmage.x.ToString("0") + " - " + property.magicDanmage.y.ToString("0") +"\n";
                lineCount++;
            }
        }

        if (property.hp > 0)
        {
            content += "血量:" + property.hp.ToString()+"\n";
            lineCount++;
        }
        if (property.str > 0)
        {
            content += "力量:" + property.str.ToString() +"\n";
            lineCount++;
        }
        if (property.mag > 0)
        {
            content += "智力:" + property.mag.ToString()+"\n";
            lineCount++;
        }
        if (property.sta > 0)
        {
            content += "耐力:" + property.sta.ToString()+ "\n";
            lineCount++;
        }
        if (property.agi > 0)
        {
            content += "敏捷:" + property.agi.ToString()+"\n";
            lineCount++;
        }
        if (property.cirtRate > 0)
        {
            content += "暴击:" + property.cirtRate.ToString()+"\n";
            lineCount++;
        }
        if (property.expMult > 0)
        {
            content += "经验加成:" + property.expMult+ "%\n";
            lineCount++;
        }
        return content;
    }
}
