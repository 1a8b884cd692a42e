/*
 * A confirmation dialog for deleting a pet: a delete request with isDelete false opens it for that
 * slot and hides the Pets object. OK performs the deletion and announces it with isDelete true,
 * and closing restores the view.
 */
using UnityEngine;
using UnityEngine.UI;
public class PetDeleteGroup : MonoBehaviour {

    public Image backGround;
    public GameObject group;

    PetSlotType slotType;

    GameObject pets;
    void Awake()
    {
        pets = GameObject.Find("Pets");
    }
	void OnEnable()
    {
        PetsManager._petDelete += Handle_petDelete;
    }

    void Handle_petDelete(PetSlotType _type,bool isDelete)
    {
        if (!isDelete)
        {
            slotType = _type;
            group.SetActive(true);
            StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0.75f));

            pets.SetActive(false);
        }
        
    }

    void OnDisable()
    {
        PetsManager._petDelete -= Handle_petDelete;
    }

    public void CloseButton()
    {
        group.SetActive(false);
        StartCoroutine(SlashTools.BackGroundSwitch(backGround, 0));
        AudioManager.OnAudioPlay("Button01");
        pets.SetActive(true);
    }

    public void OkButton()
    {
        PetsManager.DeletePet(slotType);
        // The confirmed event carries true, which this handler ignores, so the dialog does not
        // reopen.
        PetsManager.OnPetDelete(slotType, true);
        CloseButton();
        PetsManager.OnRefreshData();
        AudioManager.OnAudioPlay("Button01");
    }
}
