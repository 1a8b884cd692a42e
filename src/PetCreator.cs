/*
 * Spawns the currently selected pet as a child of this object and rebuilds it whenever the pet
 * group is closed or the player screen opens, destroying the old instance first. On a moveToPos
 * victory it tweens itself, and the pet with it, toward targetPos.
 */
using UnityEngine;

using Holoville.HOTween ;
public class PetCreator : MonoBehaviour {
    public Transform targetPos;
    GameObject myPet;
    void Start()
    {
        // Only the Level and Home scenes show the pet on start.
        if (Application.loadedLevelName == "Level" || Application.loadedLevelName == "Home")
        {
            CreatPet();
        }
    }

    void OnEnable()
    {
        Manager.Level._victroy += Handle_victroy;

        MenuManager._playerSet += Handle_playerSet;

        PetsManager._openPetGroup += Handle_openPetGroup;
    }

    void Handle_openPetGroup(bool isOpen)
    {
        if (!isOpen)
        {
            if (myPet)
            {
                GameObject.Destroy(myPet);
            }
            CreatPet();
        }
    }

    void Handle_playerSet(bool isOpen)
    {
        if (isOpen)
        {
            if (myPet)
            {
                GameObject.Destroy(myPet);
            }
            CreatPet();
        }

    }

    void Handle_victroy(victroyType type)
    {
        if (type == victroyType.moveToPos)
        {
            // Moves over 0.5 s to a point 2 units below targetPos.
            HOTween.To(transform, 0.5f, new TweenParms().Prop("position", targetPos.position + new Vector3(0, -2, 0)).Ease(EaseType.EaseInSine));
        }
    }

    

    void OnDisable()
    {
        Manager.Level._victroy -= Handle_victroy;
        MenuManager._playerSet -= Handle_playerSet;
        PetsManager._openPetGroup -= Handle_openPetGroup;
    }

    void CreatPet()
    {
        if (PetsManager.GetTargetPet() != PetsType.None)
        {
            string petName = PetsManager.GetTargetPet().ToString();

            GameObject go = GameObject.Instantiate(DataRead.getInstance().getGameObj("Pets/" + petName));
            go.transform.position = transform.position;

            Pets pet = go.GetComponent<Pets>();
            // The star comes from PetsManager, so the spawned pet matches the stored star value.
            pet.SetPetStar((PetStarType)PetsManager.GetPetStar());

            // SetParent keeps the world position set above, so the pet sits exactly on this
            // object.
            go.transform.SetParent(transform);

            myPet = go;

        }
    }
}
