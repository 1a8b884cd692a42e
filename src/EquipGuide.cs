/*
 * Runs an equipment guide panel. Tabs choose which of five item lists the scroll view shows.
 * Picking an item fills the text fields with its stats, its allowed classes and the level that
 * drops it. If that level is cleared, the panel offers to fight it. Otherwise, equipment in a
 * fixed id list gets a buy button that opens the gift panel at a set tab and scroll offset, and
 * any other item shows a can't-fight state. The guide destroys itself on close, and enabling it
 * preselects equipment 1046 on the weapon tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class EquipGuide : MonoBehaviour {
    
    public Text damage;
    public Text str;
    public Text agi;
    public Text intelligence;
    public Text sta;
    public Text name;
    public Text zhiye;
    public Text addExp;
    public Text toExp;
    public Text from;
    public Image selectIcon;

    public GameObject weaponContent;
    public GameObject offhandContent;
    public GameObject clothContent;
    public GameObject capContent;
    public GameObject ringContent;
    public ScrollRect scrollRect;

    public List<Color> itemColors;
	public GameObject canFight;
	public GameObject cantFight;
	public GameObject gotoBuy;

	private int levelId;
    public GameObject weaponBtn;
    public GameObject ringBtn;
    public GameObject clothBtn;
    public GameObject offhandBtn;
    public GameObject capBtn;
    public GameObject weaponSelectBtn;
    public GameObject ringSelectBtn;
    public GameObject clothSelectBtn;
    public GameObject offhandSelectBtn;
    public GameObject capSelectBtn;

    /// <summary>
    /// Equipment ids that get a buy button when their drop level is not cleared; selectItem maps
    /// each one to a gift tab index and a scroll y.
    /// </summary>
    private int[] gotoBuyEquip = {1205,1324,1214,1412,1325,1048,1046};



    public void selectItem(int id)
    {
        // Loads the equipment by id, then the pass that drops it. The pass's levelID is kept for
        // OpenReceivePanel.
        EquipData equipData= DataRead.getInstance().getEquipDataManager().getEquipDataById(id);

        PassData passData = DataRead.getInstance().getPassDataManager().getEquipIdDropPass(equipData.id);

        List<Characters> classTypes= equipData.getEquips().classType;

		levelId = passData.levelID;

        // Adds a leading space and a name for each allowed class (warrior, mage, archer,
        // assassin), so Warrior plus Mage gives " 战士 法师". Any other class is skipped.
        string jobs = string.Empty;
        foreach (Characters item in classTypes)
        {
            if(item == Characters.Warrior){
                jobs += " 战士";
            }else if(item == Characters.Mage){
                jobs += " 法师";
            }else if(item == Characters.Archer){
                jobs += " 弓箭手";
            }else if(item == Characters.Assassin){
                jobs += " 刺客";
            }
        }

        // Reads "drops in " plus the level name.
        from.text ="在" + passData.levelName +"掉落";
        zhiye.text = jobs;
        name.text = equipData.name;

        // Quality 1 uses itemColors[0], so itemColors needs as many entries as the highest
        // quality.
        name.color = itemColors[equipData.quality -1];

        //攻击力
        if(equipData.danmageUp >0){
            damage.text = equipData.danmageDown + "-" + equipData.danmageUp;
        }else{
            damage.text = equipData.magicDanmageDown + "-" + equipData.magicDanmageUp;
        }
			
		str.text = equipData.str.ToString();
		agi.text = equipData.agi.ToString();
		sta.text = equipData.sta.ToString();
		intelligence.text =equipData.mag.ToString();
		addExp.text = equipData.expMult + "%";
		toExp.text = equipData.equipExp.ToString();

		selectIcon.sprite = equipData.getEquipIconSprite();
        if(LevelInfos.passIsClear(passData.levelID))
        {
            canFight.SetActive(true);
            cantFight.SetActive(false);
            gotoBuy.SetActive(false);
        }else{
            // The loop stops at the first match. Each id before the match sets the can't-fight
            // state, so an id not in the list ends with gotoBuy hidden and cantFight shown.
            // Example: 1214 passes 1205 and 1324 (cantFight on), then matches, which hides
            // cantFight and shows gotoBuy.
            foreach(int equipId in gotoBuyEquip)
            {
                if (id == equipId)
                {
                    // Removes runtime listeners, including the close added in OnEnable;
                    // openGiftManager closes the guide itself.
                    gotoBuy.GetComponent<Button>().onClick.RemoveAllListeners();
                    if(id ==1205)
                    {
                        gotoBuy.GetComponent<Button>().onClick.AddListener(()=> {
                            openGiftManager(4, -220);
                        });
                    }
                    else if(id==1324)
                    {
                        gotoBuy.GetComponent<Button>().onClick.AddListener(() => {
                            openGiftManager(0,-220);
                        });
                    }else if(id == 1214)
                    {
                        gotoBuy.GetComponent<Button>().onClick.AddListener(() => {
                            openGiftManager(3,-220);
                        });
                    }
                    else if(id == 1412)
                    {
                        gotoBuy.GetComponent<Button>().onClick.AddListener(() => {
                            openGiftManager(3,-12);
                        });
                    }
                    else if( id == 1325)
                    {
                        gotoBuy.GetComponent<Button>().onClick.AddListener(() => {
                            openGiftManager(3,211);
                        });
                    }else if(id == 1048 || id == 1046){
                        gotoBuy.GetComponent<Button>().onClick.AddListener(() => {
                            openGiftManager(3,620);
                        });
                    }
                    
                    gotoBuy.SetActive(true);
                    cantFight.SetActive(false);
                    break;
                }else
                {
                    gotoBuy.SetActive(false);
                    cantFight.SetActive(true);
                }
            }
            // canFight stays hidden whenever the drop level is not cleared, whichever button is
            // shown.
            canFight.SetActive(false);
        }
		
    }

    public void selectItem(GameObject go)
    {
        // For UI events: the object's name must be a numeric equipment id, since int.Parse throws
        // on any other name.
        selectItem(int.Parse(go.name));
    }

	public void OpenReceivePanel(){

		// Builds level info for the drop level of the most recently selected item, with PreInit
		// before Init, stores it in Manager, then raises the level-info event.
		LevelInfos infos = new LevelInfos();
		
		infos.PreInit(levelId);
		infos.Init(levelId);
		
		Manager.levelInfo = infos;
		Manager.levelId = infos.levelID;
		MenuManager.OnLevelInfo(infos);
	}

    public void selectTab(string tabName)
    {
        // Every tab goes back to its unselected look before showItems marks the chosen one.
        weaponBtn.SetActive(true);
        clothBtn.SetActive(true);
        ringBtn.SetActive(true);
        offhandBtn.SetActive(true);
        capBtn.SetActive(true);
        weaponSelectBtn.SetActive(false);
        offhandSelectBtn.SetActive(false);
        capSelectBtn.SetActive(false);
        clothSelectBtn.SetActive(false);
        ringSelectBtn.SetActive(false);
        showItems(tabName);
    }


    void showItems(string tabName)
    {
        // All five lists are hidden first. An unknown tabName therefore leaves every list hidden
        // and the scroll content unchanged.
        weaponContent.SetActive(false);
        offhandContent.SetActive(false);
        clothContent.SetActive(false);
        capContent.SetActive(false);
        ringContent.SetActive(false);

        if (tabName == "weapon")
        {
            weaponSelectBtn.SetActive(true);
            weaponContent.SetActive(true);
            scrollRect.content = weaponContent.GetComponent<RectTransform>();
        }
        else if (tabName == "offhand")
        {
            offhandSelectBtn.SetActive(true);
            offhandContent.SetActive(true);
            scrollRect.content = offhandContent.GetComponent<RectTransform>();
        }
        else if (tabName == "cap")
        {
            capSelectBtn.SetActive(true);
            capContent.SetActive(true);
            scrollRect.content = capContent.GetComponent<RectTransform>();
        }
        else if (tabName == "cloth")
        {
            clothSelectBtn.SetActive(true);
            clothContent.SetActive(true);
            scrollRect.content = clothContent.GetComponent<RectTransform>();
        }
        else if (tabName == "ring")
        {
            ringSelectBtn.SetActive(true);
            ringContent.SetActive(true);
            scrollRect.content = ringContent.GetComponent<RectTransform>();
        }
    }



    void OnEnable()
    {
        // Both the fight and buy buttons close the guide. Then selectItem(1046) fills the panel
        // before the weapon tab is shown.
        canFight.GetComponent<Button>().onClick.AddListener(()=> {
            close();
        });
        gotoBuy.GetComponent<Button>().onClick.AddListener(()=> {
            close();
        });
        selectItem(1046);
        selectTab("weapon");
    }

    public void close()
    {
        Destroy(gameObject);
    }

    private void openGiftManager(int index,int y)
    {
        // Destroy only takes effect at the end of the frame, so the gift camera still opens and
        // receives the tab index and scroll y.
        close();
		GiftManager gift = UIController.Instance.showGiftCamera().GetComponent<GiftManager>();
		gift.setTabAndPostion(index,y);
    }
}
