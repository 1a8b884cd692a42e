using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One victory chest. Play() pops it in; OpenBox() (its button) pays the diamond cost of the next
/// open, draws the reward from the VictroyGroup, grants it, pops the reward icon and raises
/// Manager.Level.OnOpenChest. A chest opens once.
/// </summary>
public class BoxAni : MonoBehaviour
{
    public VictroyGroup victroyGroup;
    /// <summary>
    /// Optional prefab of the "+N" reward pop.
    /// </summary>
    public ChestRewardAnimation rewardAnimation;

    bool isOpen;

    void Awake()
    {
        if (victroyGroup == null)
        {
            victroyGroup = GetComponentInParent<VictroyGroup>();
        }
        transform.localScale = Vector3.zero;
    }

    public bool getIsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// Appear animation: scales up from zero.
    /// </summary>
    public void Play()
    {
        transform.localScale = Vector3.zero;
        HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }

    public void OpenBox()
    {
        if (isOpen)
        {
            return;
        }
        // The first open is free; later ones cost diamonds (20, 30, 30).
        int cost = victroyGroup.getOpenBoxCost();
        if (cost > 0)
        {
            if (!PlayerData.isResourceEnough(cost, ItemType.Diamond))
            {
                return;
            }
            PlayerData.SaveDiamonds(0, cost, DiamondCost.UNKNOWN, null);
        }
        isOpen = true;
        ItemData item = victroyGroup.getReward();
        DataRead.getInstance().AddResource(item.itemType, item.itemId, item.num);
        if (rewardAnimation)
        {
            GameObject pop = Instantiate(rewardAnimation.gameObject);
            pop.transform.SetParent(transform.parent);
            pop.GetComponent<ChestRewardAnimation>().animationPlay(item, transform.position);
        }
        AudioManager.OnAudioPlay("ChestOpen");
        Manager.Level.OnOpenChest();
    }
}
