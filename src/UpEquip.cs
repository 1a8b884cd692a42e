/*
 * Drives the equipment upgrade panel, where items placed in the upgrade slots are spent as
 * experience for the item named by UpEquipDataManager.needUpEquipId. upSolt refreshes the preview
 * and buttons, and UpgradeButton charges coins, clears the slots, flies an icon from each slot to
 * the selected item and applies the experience. The first icon to arrive calls moveOver, which
 * sets isUping so Update steps upingSolt every frame, counting the shown experience from
 * currentShowExp to endShowExp before a final upSolt. OneKeyPutIn fills empty slots with
 * getOneEquip's picks, and BackTo is ignored while an upgrade animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Holoville.HOTween;

public class UpEquip : MonoBehaviour {

    public UpgradeSlot[] upSlots;
    public Text currentTxt;
    public Text nextTxt;
    public Image arrowImage;
    public Image selectImage;
    public Image selectStar;
    public Image expImage;
    public Text expTxt;
    public Button oneKeyBtn;
    public Button upBtn;
    public Text upNeedExpTxt;
    public Text costTxt;

    public ParticleSystem effect;

    /// <summary>
    /// True while the experience count-up runs; Update and BackTo check it.
    /// </summary>
    bool isUping=false;

    /// <summary>
    /// Experience totals for the count-up: the value shown this frame, and the total reached after
    /// adding the slots' experience.
    /// </summary>
    int currentShowExp;
    int endShowExp;
    /// <summary>
    /// Level of the item before the upgrade; upingSolt redraws the stat columns when the shown
    /// level differs from it.
    /// </summary>
    int oldShowLevel;

    /// <summary>
    /// Flying icons made by UpgradeButton; moveOver destroys them, and BackTo waits until the list
    /// is empty.
    /// </summary>
    List<GameObject> moveObjs;

    void Start() {
        moveObjs = new List<GameObject>();
    }

    protected void OnEnable() {
        upSolt();
    }

    public void upSolt() {
        string needUpEquipId = DataRead.getInstance().getUpEquipDataManager().needUpEquipId;
        MyEquip needUpEquipVo = DataRead.getInstance().getEquipDataManager().getMyEquip(needUpEquipId);

        // With no equipment selected for upgrade, the panel is left as it is.
        if (needUpEquipVo == null) return;

        selectImage.SetSprite(needUpEquipVo.equipModel);
        if (needUpEquipVo.level>1)
            selectStar.SetSprite("+" + (needUpEquipVo.level - 1).ToString());
        else
            selectStar.SetSprite("0");
        int addExp = DataRead.getInstance().getUpEquipDataManager().getAddExp();

        int needAddExp = needUpEquipVo.upAlsoNeedExp;

        // The preview uses the larger of the experience still needed and the experience in the
        // slots; with 300 needed and 120 in the slots, the preview is taken at upExp + 300.
        if (needAddExp > addExp) {
            showProperty(needUpEquipVo, needUpEquipVo.testMyEquip(needUpEquipVo.upExp + needAddExp));
        } else {
            showProperty(needUpEquipVo, needUpEquipVo.testMyEquip(needUpEquipVo.upExp + addExp));
        }

        upNeedExpTxt.text = "升级需要经验:" + needAddExp;
        expTxt.text = "可获得经验:" + addExp;
        if (addExp <= 0)
            upBtn.interactable = false;
        else
            upBtn.interactable = true;

        // The cost is 10 coins per experience point, so 120 experience costs 1200; UpgradeButton
        // charges at the same rate.
        costTxt.text = (addExp * 10).ToString();

        // One-key fill is offered only when the slot data is not full and the backpack is not
        // empty.
        if (DataRead.getInstance().getUpEquipDataManager().isFull() || DataRead.getInstance().getBackpackManager().isEmpty())
            oneKeyBtn.interactable = false;
        else
            oneKeyBtn.interactable = true;
    }

    void upingSolt() {
        string needUpEquipId = DataRead.getInstance().getUpEquipDataManager().needUpEquipId;
        MyEquip needUpEquipVo = DataRead.getInstance().getEquipDataManager().getMyEquip(needUpEquipId);
        // Both previews come from testMyEquip: one at the experience shown this frame, one at the
        // final total.
        MyEquip oldMyEquip = needUpEquipVo.testMyEquip(currentShowExp);
        MyEquip nextMyEquip = needUpEquipVo.testMyEquip(endShowExp);

        if (oldShowLevel != oldMyEquip.level) {
            showProperty(oldMyEquip,nextMyEquip);
        }

        int currentLevelExp = oldMyEquip.currentLevelExp;
        int upNeedExp = oldMyEquip.upLevelNeedExp;
        // This overwrites the label and bar that showProperty set, so they follow the running
        // count.
        expTxt.text = currentLevelExp + "/" + upNeedExp;
        expImage.fillAmount = (float)currentLevelExp / upNeedExp;

        upBtn.interactable = false;
        oneKeyBtn.interactable = false;

        // Each step is a tenth of the remaining gap but at least 10: a gap of 250 steps by 25, and
        // a gap of 40 steps by 10.
        int subVal = endShowExp - currentShowExp;
        int showNum = subVal / 10;
        if (showNum < 10)
            showNum = 10;
        currentShowExp += showNum;

        // On reaching the target it clamps, stops the animation and refreshes the panel through
        // upSolt.
        if (currentShowExp >= endShowExp) {
            currentShowExp = endShowExp;
            isUping = false;
            upSolt();
        }
    }

    /// <summary>
    /// 显示属性
    /// </summary>
    void showProperty(MyEquip curEquip,MyEquip upEquip) {
        // Builds two aligned columns: currentTxt gets labelled current values, and nextTxt gets
        // only the matching values for upEquip, one line each.
        string cur = string.Empty;
        string next = string.Empty;

        ExtraProperty curProperty = curEquip.getProperty();
        ExtraProperty upProperty = upEquip.getProperty();

        // Levels are shown minus one, so level 1 reads +0.
        cur += "强化:+" + (curEquip.level - 1);
        if (curEquip.level == curEquip.maxLevel)
            cur += "(Max)";
        cur += "\n";

        next += "+" + (upEquip.level - 1) + "\n";
        // Both callers set expTxt again after this call, so in upSolt only the fill amount set
        // here remains.
        int currentLevelExp = upEquip.currentLevelExp;
        int upNeedExp = upEquip.upLevelNeedExp;
        expTxt.text = currentLevelExp + "/" + upNeedExp;
        expImage.fillAmount = (float)currentLevelExp / upNeedExp;

        // Physical damage is shown when its minimum is above 0, otherwise magic damage; the range
        // runs from x to y, rounded to whole numbers.
        if (curProperty.danmage.x > 0) {
            cur += "伤害:" + curProperty.danmage.x.ToString("0") + " - " + curProperty.danmage.y.ToString("0") + "\n";
            next += upProperty.danmage.x.ToString("0") + " - " + upProperty.danmage.y.ToString("0") + "\n";
        } else if (curProperty.magicDanmage.x > 0) {
            cur += "伤害:" + curProperty.magicDanmage.x.ToString("0") + " - " + curProperty.magicDanmage.y.ToString("0") + "\n";
            next += upProperty.magicDanmage.x.ToString("0") + " - " + upProperty.magicDanmage.y.ToString("0") + "\n";
        }
        // Each stat line is added to both columns only when the current value is above 0, which
        // keeps the two columns' lines paired.
        if (curProperty.hp > 0) {
            cur += "血量:" + curProperty.hp + "\n";
            next += upProperty.hp + "\n";
        }
        if (curProperty.str > 0) {
            cur += "力量:" + curProperty.str + "\n";
            next += upProperty.str + "\n";
        }
        if (curProperty.mag > 0) {
            cur += "智力:" + curProperty.mag + "\n";
            next += upProperty.mag + "\n";
        }

        if (curProperty.sta > 0) {
            cur += "耐力:" + curProperty.sta + "\n";
            next += upProperty.sta + "\n";
        }

        if (curProperty.agi > 0) {
            cur += "敏捷:" + curProperty.agi + "\n";
            next += upProperty.agi + "\n";
        }
        if (curProperty.cirtRate > 0) {
            cur += "暴击:" + curProperty.cirtRate + "\n";
            next += upProperty.cirtRate + "\n";
        }

        if (curProperty.expMult > 0) {
            cur += "经验加成:" + curProperty.expMult + "%\n";
            next += upProperty.expMult + "\n";
        }

        currentTxt.text = cur;
        nextTxt.text = next;
    }

    void Update() {
        if (isUping)
            upingSolt();
    }

    public void UpgradeButton() {
        // Nothing happens when the slots give no experience; with too few coins, the
        // not-enough-coins tip is shown instead.
        int addExp = DataRead.getInstance().getUpEquipDataManager().getAddExp();
        if (addExp > 0) {
            int cost = addExp * 10;
            if (cost <= PlayerData.MyCoins) {
                List<string> upIds = new List<string>();
                for (int i = 0; i < UpEquipDataManager.upSlotsCount; i++) {
                    // Each filled slot is cleared in the data, and an icon starts at that slot and
                    // flies to selectImage in 0.5 s, calling moveOver when it arrives.
                    if (!DataRead.getInstance().getUpEquipDataManager().isEmpty(i)) {
                        string id = DataRead.getInstance().getUpEquipDataManager().getUpSoltsValue(i);
                        DataRead.getInstance().getUpEquipDataManager().clearSoltValue(i);
                        MyEquip slotEquip = DataRead.getInstance().getEquipDataManager().getMyEquip(id);
                        GameObject slotObject = getImageObj(slotEquip.equipModel);
                        moveObjs.Add(slotObject);
                        slotObject.transform.position = upSlots[i].gameObject.transform.position;
                        Holoville.HOTween.HOTween.To(slotObject.transform, 0.5f, new TweenParms().Prop("position", selectImage.gameObject.transform.position).Ease(EaseType.EaseInQuad).OnStepComplete(moveOver));
                        // Ids with no copies left in the backpack are collected once each and
                        // deleted from the equipment list after the loop.
                        if (DataRead.getInstance().getBackpackManager().getPropCount(id) == 0 && !upIds.Contains(id))
                            upIds.Add(id);
                        upSlots[i].upSlot();
                    }
                }
                foreach (string upId in upIds) {
                    DataRead.getInstance().getEquipDataManager().delMyEquip(upId);
                }
                string needUpEquipId = DataRead.getInstance().getUpEquipDataManager().needUpEquipId;
                MyEquip needUpEquipVo = DataRead.getInstance().getEquipDataManager().getMyEquip(needUpEquipId);
                // The experience totals before and after addExp set the range of the count-up that
                // moveOver starts.
                currentShowExp = needUpEquipVo.upExp;
                oldShowLevel = needUpEquipVo.level;

                needUpEquipVo.addExp(addExp);
                endShowExp = needUpEquipVo.upExp;
                upBtn.interactable = false;
                oneKeyBtn.interactable = false;

                // The coin charge is saved here, before the icon animation finishes.
                PlayerData.SaveCoins(0,cost,GoldCost.UpgradeEquip,needUpEquipId);
                MissionManager.addMissionProgress(TaskType.Equip_Up, 1);
            } else
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Coins, true);
        }
    }

    /// <summary>
    /// Every flying icon's tween calls this on arrival; the first call kills and destroys all the
    /// icons and clears the list, so later calls stop at the empty check.
    /// </summary>
    private void moveOver() {
        // The tweens target each icon's transform.
        if (moveObjs.Count == 0) return;
        for (int j = 0; j < moveObjs.Count; j++) {
            Holoville.HOTween.HOTween.Kill(moveObjs[j].transform);
            Destroy(moveObjs[j]);
        }

        moveObjs.Clear();
        AudioManager.OnAudioPlay("ChestOpen");
        effect.Play();
        // Starts the count-up, and Update keeps calling upingSolt until endShowExp is reached.
        isUping = true; upingSolt();
    }

    public void BackTo() {
        // Ignored while icons are flying or the count-up runs.
        if (isUping || moveObjs.Count > 0)
            return;
        // Slot contents go back through allPutInOldIndex before the scene's Settings object
        // switches the view.
        DataRead.getInstance().getUpEquipDataManager().allPutInOldIndex();
        FindObjectOfType<Settings>().upEquipBackToCharacter();
    }

    //一键放入
    public void OneKeyPutIn() {
        // Each empty slot takes one item out of the backpack; the loop stops at the first slot for
        // which getOneEquip finds nothing.
        for (int i = 0; i < UpEquipDataManager.upSlotsCount; i++) {
            if (DataRead.getInstance().getUpEquipDataManager().isEmpty(i)) {
                string oneEquipId = getOneEquip();
                if (oneEquipId != MySettings.emptyGridName) {
                    DataRead.getInstance().getBackpackManager().takeOut(oneEquipId, 1);
                    DataRead.getInstance().getUpEquipDataManager().setUpSoltsValue(i, oneEquipId);
                    upSlots[i].upSlot();
                } else {
                    break;
                }
            }
        }
        // The inventory slots and this panel are refreshed once, after all the slots are filled.
        InvertroyManager.creator.allSlotsRefrash();
        upSolt();
    }

    /// <summary>
    /// Picks the next backpack equipment to feed in. Strengthen items win over every other type,
    /// and within the winning kind the lowest convertExp wins, with ties kept by the earlier entry.
    /// For normal 50, Strengthen 80 and normal 10, it picks the Strengthen item. Returns
    /// emptyGridName when there is no equipment.
    /// </summary>
    string getOneEquip() {
        List<Backpack> backs = DataRead.getInstance().getBackpackManager().getAllBackInfoList();
        
        int count = backs.Count;
        if (count > 0) {
            int convertExp = -1;
            string resultEquipId = MySettings.emptyGridName;
            bool isNormalPick = true;
            EquipDataManager equipDataManager = DataRead.getInstance().getEquipDataManager();
            for (int i = 0; i < count; i++) {
                Backpack backInfo = backs[i];
                if (backInfo.itemType == ItemType.Equip) {
                    MyEquip myEquip = equipDataManager.getMyEquip(backInfo.key);
                    Equips equips = myEquip.getEquipData().getEquips();
                    // The first equipment found seeds the choice; isNormalPick is true while the
                    // current pick is not a Strengthen item.
                    if(convertExp==-1) {
                        convertExp = myEquip.convertExp;
                        isNormalPick = !(equips.equipType == EquipType.Strengthen);
                        resultEquipId = myEquip.Id;
                    } else if(equips.equipType==EquipType.Strengthen) {
                        // The first Strengthen item found replaces a normal pick whatever its
                        // experience.
                        if (isNormalPick) {
                            isNormalPick = false;
                            resultEquipId = myEquip.Id;
                            convertExp = myEquip.convertExp;
                        } else if (myEquip.convertExp < convertExp) {
                            resultEquipId = myEquip.Id;
                            convertExp = myEquip.convertExp;
                        }
                    } else if (isNormalPick) {
                        // Normal items only compete while no Strengthen item has been picked.
                        if (myEquip.convertExp < convertExp) {
                            resultEquipId = myEquip.Id;
                            convertExp = myEquip.convertExp;
                        }
                    }
                }
            }
            return resultEquipId;
        } else
            return MySettings.emptyGridName;
    }

    /// <summary>
    /// Creates a bare Image object under this panel at its local origin, scaled to 0.8, showing the
    /// named sprite.
    /// </summary>
    GameObject getImageObj(string imageName) {
        GameObject itemObject = new GameObject();
        itemObject.AddComponent<Image>();
        itemObject.transform.SetParent(this.transform);
        itemObject.transform.eulerAngles = Vector3.zero;
        itemObject.transform.localScale = Vector3.one * 0.8f;
        itemObject.transform.localPosition = Vector3.zero;

        itemObject.GetComponent<Image>().SetSprite(imageName);

        return itemObject;
    }
}
