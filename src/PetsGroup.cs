/*
 * Runs the pet group screen: it opens and closes the group on PetsManager's open event and shows
 * the egg panel. It hides the Pets container whenever a store or not-enough tip covers the open
 * group. Each time it is enabled, it picks the free or paid egg button from the saved free-pet
 * flag. The get button either claims the free egg or charges 20 diamonds for one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetsGroup : MonoBehaviour {

    public GameObject getPet;
    public Image backGround;
    public Image shopBackGround;
    
    GameObject pets;

    public GameObject freeGet;
    public GameObject paidGet;
    public GameObject group;

    void Awake()
    {
        // This is the same container PetSlot parents each pet under, so toggling it shows or hides
        // all pets at once.
        pets = GameObject.Find("Pets");
    }

    void OnEnable()
    {
        PetsManager._showEgg += Handle_showEgg;
        PetsManager._openPetGroup+=Handle_openPetGroup;
        MenuManager._store += Handle_store;
        SmallTipsManager._showNotEnough += Handle_showNotEnough;

        // A set flag means the free egg is already claimed, so the paid button shows.
        if (PetsManager.GetFreePet())
        {
            paidGet.SetActive(true);
            freeGet.SetActive(false);
        }
        else
        {
            paidGet.SetActive(false);
            freeGet.SetActive(true);
        }
    }

    void Handle_store(bool isOpen, bool isShowKey, System.Action callback)
    {
        if (group.activeSelf)
        {
            // Only while the group is open, pets hide while the store is open and return when it
            // closes.
            pets.SetActive(!isOpen);
        }
    }

    void Handle_showNotEnough(ResourceType _type, bool isOpen)
    {
        if (isOpen)
        {
            if (group.activeSelf)
            {
                pets.SetActive(false);
            }
        }
        else if (_type == ResourceType.None)
        {
            // Pets come back only when the closing tip reports ResourceType.None.
            if (group.activeSelf)
            {
                pets.SetActive(true);
            }
        }
    }

    void Handle_openPetGroup(bool isOpen)
    {
        if (isOpen)
        {
            group.SetActive(true);
            StartCoroutine(SlashTools.BackGroundSwitch(shopBackGround, 0.75f));
            // Makes every enabled slot refresh, which re-creates the pets destroyed when the group
            // last closed.
            PetsManager.OnRefreshData();
        }
        else
        {
            group.SetActive(false);
            StartCoroutine(SlashTools.BackGroundSwitch(shopBackGround, 0f));
        }
    }

    void Handle_showEgg(bool isOpen)
    {
        if (isOpen)
        {
            getPet.SetActive(true);
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.9f));
        }
        else
        {
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0f));
        }
    }

    void OnDisable()
    {
        PetsManager._showEgg -= Handle_showEgg;
        PetsManager._openPetGroup-=Handle_openPetGroup;
        SmallTipsManager._showNotEnough -= Handle_showNotEnough;
        MenuManager._store -= Handle_store;
    }

    public void GetPetButton()
    {
        if (PetsManager.GetFreePet())
        {
            // The paid path checks for a free slot before checking money, so a full roster is
            // never charged.
            if (PetsManager.GetEnmptySlot() == PetSlotType.None)
            {
                SmallTipsManager.OnShowSmallTip(SmallTipType.NotEnoughPetSlot);
            }
            else if (PlayerData.MyDiamonds >= 20)
            {
                PetsManager.OnShowEgg(true);
                // The egg is shown before the 20 diamonds are taken.
                PlayerData.SaveDiamonds(0, 20, DiamondCost.BuyPet);

                AudioManager.OnAudioPlay("TargetSelect");
            }
            else
            {
                SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Diamonds, true);
            }

        }
        else
        {
            PetsManager.OnShowEgg(true);
            // Swaps to the paid button at once instead of waiting for the next OnEnable.
            freeGet.SetActive(false);
            paidGet.SetActive(true);
            
            AudioManager.OnAudioPlay("TargetSelect");
        }
    }

    public void CloseButton()
    {
        // Besides hiding the group, this event makes every Pets instance destroy itself.
        PetsManager.OnOpenPetGroup(false);
        
        AudioManager.OnAudioPlay("Button01");
    }
}
