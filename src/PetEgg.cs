/*
 * Runs the egg-hatching screen: on enable it resets the egg and taps it automatically three times,
 * 0.2 s apart. The first two taps shake it and reveal four crack lines each, and the third picks a
 * random pet and star, shows it under showPet and hides the egg. GetPetButton then records the pet
 * through PetsManager and marks the free pet as taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
public class PetEgg : MonoBehaviour {

    float startSize;
    Vector3 startPosition;

    public GameObject pets;
    public GameObject getPetButton;
    public GameObject[] lines;

    int tapTimes;
    int targetTimes;

    GameObject myPet;

    PetsType petType;
    int star;

    public ParticleSystem eggEffect;
    public GameObject tipHand;
    void OnEnable()
    {
        startSize = transform.localScale.x;
        startPosition = transform.localPosition;
        pets.SetActive(false);
        targetTimes = 0;
        transform.eulerAngles = Vector3.zero;
        foreach (GameObject line in lines)
        {
            line.SetActive(false);
        }

        // The hint hand only appears while the free pet has not been claimed, and any tap hides
        // it.
        if (!PetsManager.GetFreePet())
        {
            tipHand.SetActive(true);
        }

        StartCoroutine(AutoOpen());
    }
    public Transform showPet;

    IEnumerator AutoOpen()
    {
        yield return new WaitForSeconds(0.2f);
        Click();

        yield return new WaitForSeconds(0.2f);
        Click();

        yield return new WaitForSeconds(0.2f);
        Click();
    }

    IEnumerator ShowLines()
    {
        float time = 0.1f;

        if (targetTimes == 0)
        {
            shoeLine(lines[0]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[1]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[2]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[3]);
            yield return new WaitForSeconds(time);
        }
        else if (targetTimes == 1)
        {
            shoeLine(lines[4]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[5]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[6]);
            yield return new WaitForSeconds(time);
            shoeLine(lines[7]);
            yield return new WaitForSeconds(time);
        }
    }

    void shoeLine(GameObject line)
    {
        tapTimes++;

        // tapTimes goes back to 0 on every call, so each line is shown and the pitch argument
        // works out to 3.
        if (tapTimes >= 1)
        {
            line.SetActive(true);
            tapTimes = 0;
        }

        AudioManager.OnAudioPlay("IceFrozen", 0.6f, 3 - tapTimes * 0.2f);
    }

    void Click()
    {
        if (targetTimes < 2)
        {
            // Stop any running shake and reset rotation and position so shakes never stack.
            HOTween.Kill(transform);
            transform.eulerAngles = Vector3.zero;
            transform.localPosition = startPosition;
            // Integer Range excludes the upper bound, so the tilt is -15 to 14 degrees and each
            // position offset is -1 or 0.
            HOTween.Shake(transform, 0.25f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, UnityEngine.Random.Range(-15, 15))).Prop("position", transform.position + new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1))), 0.1f, 0.12f);
            StartCoroutine(ShowLines());
            targetTimes++;
        }
        else
        {
            GetRandomPet();
            AudioManager.OnAudioPlay("ChestOpen", 1, 1);
            eggEffect.Play();
            transform.eulerAngles = Vector3.zero;
            transform.parent.gameObject.SetActive(false);
        }

        tipHand.SetActive(false);
    }

    void GetRandomPet()
    {
        GameObject[] myPetList = Resources.LoadAll<GameObject>("Pets/");
        // The roll covers 1 to the prefab count, relying on PetsType values 1..N naming those
        // prefabs, e.g. five prefabs give types 1 to 5.
        int rand = UnityEngine.Random.Range(1, myPetList.Length + 1);
        petType = (PetsType)rand;
        star = GetTargetStar();
        GameObject prefab = DataRead.getInstance().getGameObj("Pets/" + petType.ToString());

        GameObject newPet = GameObject.Instantiate(prefab);
        Pets pet = newPet.GetComponent<Pets>();

        pet.SetPetStar((PetStarType)star);

        newPet.transform.SetParent(showPet);

        newPet.transform.localPosition = Vector3.zero;

        getPetButton.SetActive(true);

        myPet = newPet;
    }

    int GetTargetStar()
    {
        int targetStar = 0;
        float chance = UnityEngine.Random.Range(0f, 100f);

        // Roughly 65% of rolls give one star, 30% two and 5% three; the float roll never exceeds
        // 100, so 0 is not returned.
        if (chance <= 65)
        {
            targetStar = 1;
        }
        else if (chance <= 95)
        {
            targetStar = 2;
        }
        else if (chance <= 100)
        {
            targetStar = 3;
        }

        return targetStar;
    }

    public void GetPetButton()
    {
        PetsManager.OnShowEgg(false);
        getPetButton.SetActive(false);
        pets.SetActive(true);
        GameObject.Destroy(myPet);
        PetsManager.GetPet(petType, star);
        PetsManager.OnRefreshData();
        PetsManager.SetGetFreePet();
        AudioManager.OnAudioPlay("Button01");
    }
}
