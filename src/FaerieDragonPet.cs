/*
 * A healing pet in two variants chosen by _type: the first heals the ally returned by
 * GetHpLessPlayer, the second every ally from GetAllPlayer. Handle_petTurn picks targets and plays
 * the Skill animation, or returns the turn to the player at once when there is no one to heal. The
 * Skill event from Spine then rolls the amount and applies it through Players.Hurt. The info
 * methods describe the heal range for a slot and star in Chinese or English.
 */
using System;
using UnityEngine;

using Spine;

public class FaerieDragonPet : Pets
{
    public enum type
    {
        FaerieDragon1, FaerieDragon2
    }

    /// <summary>
    /// Set per prefab through Unity serialization; the turn logic, the event handler and the info
    /// methods all branch on it, and any other value makes them do nothing.
    /// </summary>
    public type _type;


    public override void HandleEvent(AnimationState state, int trackIndex, global::Spine.Event e)
    {
        if (e.ToString() == "Skill")
        {
            HitProptery myHit = new HitProptery(HitType.attack);
            // The float range includes both ends and the int cast truncates. For example, 10 to 20
            // yields 10 to 20.
            // 0 reads the saved battle star.
            myHit.danmage = (int)UnityEngine.Random.Range(GetDanmage(PetsManager.GetPetSlot(), 0).x, GetDanmage(PetsManager.GetPetSlot(), 0).y);
            // Healing goes through the same Hurt call as damage; the type set here is what marks
            // this hit as a heal.
            myHit.type = HitType.heal;
            myHit.isCrit = IsCrit();
            if (myHit.isCrit)
            {
                // A crit multiplies by 1.5 and truncates again, e.g. 17 becomes 25.
                myHit.danmage = (int)(myHit.danmage * 1.5f);
            }

            switch (_type)
            {
                case type.FaerieDragon1:
                    // Unity's object-to-bool check skips the heal when the target was never set or
                    // has been destroyed.
                    if (attackTarget)
                    {
                        attackTarget.GetComponent<Players>().Hurt(myHit);
                    }
                    break;
                case type.FaerieDragon2:
                    // attackTargets is filled by Handle_petTurn, so this relies on that call
                    // having run before the Skill event fires.
                    foreach (GameObject target in attackTargets)
                    {
                        target.GetComponent<Players>().Hurt(myHit);
                    }
                    break;
                default:
                    break;
            }
            AudioManager.OnAudioPlay("TurtleHurt 1", 0.7f , 3);
        }
    }

    public override void Handle_petTurn()
    {
        base.Handle_petTurn();

        switch (_type)
        {
            case type.FaerieDragon1:
                // Targets are kept in fields because the heal happens later, when the animation's
                // Skill event reaches HandleEvent.
                attackTarget = GetHpLessPlayer();
                if (attackTarget != null)
                {
                    PlayAnimation("Skill");
                }
                else
                {
                    // With no target the Skill animation is skipped, so the turn is handed back to
                    // the player here instead.
                    Manager.Level.OnPlayerTrun();
                }

                break;
            case type.FaerieDragon2:
                attackTargets = GetAllPlayer();
                // An empty array means no allies to heal, and the same fallback as the
                // single-target branch applies.
                if (attackTargets.Length > 0)
                {
                    PlayAnimation("Skill");
                }
                else
                {
                    Manager.Level.OnPlayerTrun();
                }
                break;
            default:
                break;
        }
    }

    public override void ToBattle()
    {
        PlayAnimation("Skill");
    }

    public override PetInfos petInfos_CN(PetSlotType _slotType, int _star)
    {
        PetInfos myInfo = new PetInfos();


        switch (_type)
        {
            case type.FaerieDragon1:
                myInfo.petName = "精灵龙";
                // ToString("0") rounds to whole numbers for display, e.g. a range of 12.6 to 20.2
                // shows as 13-20.
                myInfo.petInfos = "为随机友方恢复" + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + "点生命值";
                // At or above levelMax there is no next level, so a placeholder replaces the
                // next-level range; otherwise the true third argument asks GetDanmage for
                // next-level values.
                if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
                {
                    myInfo.nextInfos = "------";
                }
                else
                {
                    myInfo.nextInfos = "下一级：" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
                }
                break;
            case type.FaerieDragon2:
                myInfo.petName = "大精灵龙";
                myInfo.petInfos = "为全部友方恢复" + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + "点生命值";
                if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
                {
                    myInfo.nextInfos = "------";
                }
                else
                {
                    myInfo.nextInfos = "下一级：" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
                }
                break;
            default:
                break;
        }
        // For any other _type the info object comes back with no fields set.
        return myInfo;

    }
    public override PetInfos petInfos_EN(PetSlotType _slotType, int _star)
    {
        PetInfos myInfo = new PetInfos();


        switch (_type)
        {
            case type.FaerieDragon1:
                myInfo.petName = "Faerie Dragon";
                myInfo.petInfos = "Restore " + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + " health to lowest health allies units";
                if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
                {
                    myInfo.nextInfos = "------";
                }
                else
                {
                    myInfo.nextInfos = "Next Level:" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
                }
                break;
            case type.FaerieDragon2:
                myInfo.petName = "Large Faerie Dragon";
                myInfo.petInfos = "Restore " + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + " health to all allies units";
                if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
                {
                    myInfo.nextInfos = "------";
                }
                else
                {
                    myInfo.nextInfos = "Next Level:" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
                }
                break;
            default:
                break;
        }
        return myInfo;
    }
}
