/*
 * Runs the first-time pet tutorial. Until the free egg is claimed, it shows the first tip and
 * locks the close button. After the egg closes, it points a looping hand at the battle button and
 * locks the other buttons. The first send to battle unlocks everything and saves the tip as done,
 * so it does not come back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetsTip : MonoBehaviour {
    public Button closeButton;
    public Button randomPetButton;
    public Button upgradeButton;
    public GameObject battleButton;

    public GameObject tip1;
    public GameObject tipHand2;

    void OnEnable()
    {
        if (PetsManager.GetFreePet() == false)
        {
            tip1.SetActive(true);
            closeButton.enabled = false;
        }
        PetsManager._showEgg += Handle_showEgg;
        PetsManager._petToBattle += Handle_petToBattle;

    }

    void Handle_petToBattle()
    {
        // Only the first battle after the egg unlocks the buttons; the saved flag keeps later
        // battles from touching them.
        if (!PetsManager.HasFinishedPetTip())
        {
            tipHand2.SetActive(false);
            randomPetButton.enabled = true;
            upgradeButton.enabled = true;
            closeButton.enabled = true;

            PetsManager.FinishedPetTip();
        }
    }

    void Handle_showEgg(bool isOpen)
    {
        if (isOpen)
        {
            tip1.SetActive(false);
        }
        else
        {
            if (PetsManager.HasFinishedPetTip() == false)
            {
                tipHand2.SetActive(true);
                // Takes the battle button's world position, then lifts the hand 120 local units
                // above it.
                tipHand2.transform.position = battleButton.transform.position;
                tipHand2.transform.localPosition += new Vector3(0, 120, 0);
                HelpManager.TipMoveLoop(tipHand2.transform, 0.5f);
                // These stay off until the pet goes to battle, so the player can only follow the
                // hand.
                randomPetButton.enabled = false;
                upgradeButton.enabled =false;
            }
        }
    }

    void OnDisable()
    {
        PetsManager._showEgg -= Handle_showEgg;
        PetsManager._petToBattle -= Handle_petToBattle;
    }
}
