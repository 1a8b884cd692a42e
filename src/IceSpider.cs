/*
 * Runs the Ice Spider pet's attack and builds its slot panel text from the same GetDanmage range.
 * Spine animation events move the pet to a random enemy, deal damage and move it back. The Attack
 * event hurts attackTarget, which MoveToTarget sets, so the animation must fire MoveToTarget
 * before Attack. Handle_petTurn starts that Attack animation, and ToBattle plays a skill clip with
 * a sound.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class IceSpider : Pets {

    public HitEffectType effectType;

    public override void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        if (e.ToString() == "MoveToTarget")
        {
            MoveToTarget(0.3f);
        }

        if (e.ToString() == "MoveBack")
        {
            MoveBack(0.3f);
        }
        if (e.ToString() == "Attack")
        {

            HitProptery property = new HitProptery(HitType.attack);
            // 0 reads the saved battle star, as the info text does.
            property.danmage = (int)Random.Range(GetDanmage(PetsManager.GetPetSlot(), 0).x, GetDanmage(PetsManager.GetPetSlot(), 0).y);
            property.effectType = effectType;
            property.isCrit = IsCrit();
            // IsCrit is true about one attack in ten, and a crit doubles the already truncated
            // value, so 30 becomes 60.
            if (property.isCrit)
            {
                property.danmage *= 2;
            }
            attackTarget.GetComponent<Enemys>().Hurt(property);
        }

        if (e.ToString() == "HouJiao")
        {
            AudioManager.OnAudioPlay("SpiderHurt", 0.9f, 1.2f);
        }
    }


    public override void ToBattle()
    {
        PlayAnimation("Skill04");
        AudioManager.OnAudioPlay("SpiderHurt", 1, 1.35f);
    }


    public override void Handle_petTurn()
    {
        PlayAnimation("Attack");
    }


    public override PetInfos petInfos_CN(PetSlotType _slotType, int _star)

	{
		PetInfos mypetInfos = new PetInfos();
		mypetInfos.petName = "冰蜘蛛";
		// The "0" format rounds to whole numbers, so a 24.0 to 42.9 range shows as 24-43.
		mypetInfos.petInfos = "在你的回合开始前对随机敌方造成" + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + "点伤害";
		// At the cap there is no next level, so a dash line replaces the preview.
		if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
		{
			mypetInfos.nextInfos = "------";
		}
		else
		{
			mypetInfos.nextInfos = "下一级：" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
		}
		return mypetInfos;
	}



	public override PetInfos petInfos_EN(PetSlotType _slotType, int _star)
	{
		PetInfos mypetInfos = new PetInfos();
		mypetInfos.petName = "Ice Spider";
		mypetInfos.petInfos = "Make" + GetDanmage(_slotType, _star).x.ToString("0") + "-" + GetDanmage(_slotType, _star).y.ToString("0") + " damage to random enemy";
		if (PetsManager.GetSlotLevel(_slotType) >= levelMax)
		{
			mypetInfos.nextInfos = "------";
		}
		else
		{
			mypetInfos.nextInfos = "Next Level:" + GetDanmage(_slotType, _star, true).x.ToString("0") + "-" + GetDanmage(_slotType, _star, true).y.ToString("0");
		}
		return mypetInfos;
	}

}
