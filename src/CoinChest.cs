/*
 * A pet that may drop coins when asked to: Handle_petSpawnCoins rolls against a percentage from
 * GetProperty and, on success, plays the show animation and starts one DropCoin coroutine per coin
 * bag and per loose coin. The Spine event handler only adds the drop sound. On its own turn the
 * pet does nothing beyond the base logic before handing control back to the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using Spine;

public class CoinChest : Pets
{
    public override void HandleEvent(AnimationState state, int trackIndex, global::Spine.Event e)
    {
        if (e.ToString() == "SpawnCoins")
        {
            AudioManager.OnAudioPlay("ChestDrop", 1, 2);
        }

    }

    public override void Handle_petSpawnCoins(int _coins)
    {
        float chance = UnityEngine.Random.Range(0f, 100f);
        if (chance <= GetProperty(PetsManager.GetPetSlot(), 0, false))
        {
            PlayAnimation("PetShow");
            // Every ten coins become one bag and the remainder drops singly, e.g. 23 gives 2 bags
            // and 3 coins; below 10 only loose coins drop.
            int bags = _coins / 10;
            int rest = _coins % 10;

            for (int i = 0; i < bags; i++)
            {
                // Bags and loose coins both count their ids from 0, so the two streams drop side
                // by side with 0.04 s between items.
                StartCoroutine(DropCoin(i, _coins, true));
            }
            for (int i = 0; i < rest; i++)
            {
                StartCoroutine(DropCoin(i, _coins));
            }
        }
    }
    public override void ToBattle()
    {
        PlayAnimation("PetShow");
    }
    public override void Handle_petTurn()
    {
        base.Handle_petTurn();
        Manager.Level.OnPlayerTrun();
    }

    public override PetInfos petInfos_CN(PetSlotType _slotType, int star)
    {
        PetInfos myInfo = new PetInfos();
        myInfo.petName = "黑铁宝箱";
        myInfo.petInfos = "击杀一个敌人有几率掉落一定数量金币，几率为" + GetProperty(_slotType, star).ToString() + "%";
        if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
        {
            myInfo.nextInfos = "------";
        }
        else
        {
            myInfo.nextInfos = "下一级：" + GetProperty(_slotType, star, true).ToString() + "%";
        }
        return myInfo;

    }
    public override PetInfos petInfos_EN(PetSlotType _slotType, int star)
    {
        PetInfos myInfo = new PetInfos();
        myInfo.petName = "Black iron chest";
        myInfo.petInfos = "Have chance to get silver which equals the numbers of enemy units after kill an enemy " + GetProperty(_slotType, star).ToString() + "%";

        if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
        {
            myInfo.nextInfos = "------";
        }
        else
        {
            myInfo.nextInfos = "Next level:" + GetProperty(_slotType, star, true).ToString() + "%";
        }
        return myInfo;

    }

    IEnumerator DropCoin(int id, int times, bool isBag = false)
    {
        yield return new WaitForSeconds(0.04f * id);

        Vector3 randomSphere = UnityEngine.Random.insideUnitSphere;
        // x spreads up to 2 units either way while y is made non-negative, so subtracting this
        // offset places each drop at or below the SwitchGroup child, never above it.
        Vector3 randomPos = new Vector3(randomSphere.x * 2, Mathf.Abs(randomSphere.y), Mathf.Abs(randomSphere.y * 0.01f));

        GameObject prefab = Resources.Load<GameObject>("Items/Coin");
        if (isBag)
        {
            prefab = Resources.Load<GameObject>("Items/CoinBag");
        }

        GameObject coin = Instantiate(prefab, transform.FindChild("SwitchGroup").position - randomPos, Quaternion.identity) as GameObject;

        // Parenting to the chest's parent keeps coins out of the pet's hierarchy, so destroying
        // the pet does not destroy coins already dropped.
        coin.transform.SetParent(transform.parent);
    }

}
