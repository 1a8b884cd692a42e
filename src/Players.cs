using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// A hero on the hero prefabs "Warrior", "Archer", "Mage", "Assassin" (tag "Player", named after
/// its class): base stats, its PlayerProptery, the Spine model and the battle hp bar.
/// </summary>
public class Players : MonoBehaviour
{
    /// <summary>
    /// Fill of the hp bar, hp / hpMax (0..1).
    /// </summary>
    [System.Serializable]
    public class HpSlider
    {
        public Image fill;
        float value = 1;

        public float GetValue()
        {
            return value;
        }

        public void SetValue(float newValue)
        {
            value = newValue;
            if (fill)
            {
                fill.fillAmount = newValue;
            }
        }
    }

    public Characters character;
    public int baseStr;
    public int baseAgi;
    public int baseMag;
    public int baseSta;

    public PlayerProptery player;
    public SkeletonAnimation ani;
    public HpSlider hpSlider = new HpSlider();
    public int sp;

    /// <summary>
    /// Shown over a hero that is still locked.
    /// </summary>
    public GameObject lockedLook;
    /// <summary>
    /// Where the level-up marker sits, from the hero's position.
    /// </summary>
    public Vector3 headOffset = new Vector3(0, 2, 0);

    void Awake()
    {
        player = new PlayerProptery(character, baseStr, baseAgi, baseMag, baseSta, false);
        if (ani == null)
        {
            ani = GetComponent<SkeletonAnimation>();
        }
    }

    void OnEnable()
    {
        if (lockedLook)
        {
            lockedLook.SetActive(!player.IsUnlock());
        }
        RefreshHpSlider();
    }

    public Vector3 HeadPos()
    {
        return transform.position + headOffset;
    }

    /// <summary>
    /// An attack lowers hp down to 0; a heal raises it up to hpMax.
    /// </summary>
    public void Hurt(HitProptery hit)
    {
        if (hit.type == HitType.heal)
        {
            player.hp = Mathf.Min(player.hpMax, player.hp + hit.danmage);
        }
        else
        {
            player.hp = Mathf.Max(0, player.hp - hit.danmage);
        }
        RefreshHpSlider();
    }

    /// <summary>
    /// Drops the locked look before the unlock confirmation.
    /// </summary>
    public void removeLocked()
    {
        if (lockedLook)
        {
            lockedLook.SetActive(false);
        }
    }

    /// <summary>
    /// In the endless battle hp and sp carry over between floors: they come from the save, hp
    /// capped at hpMax.
    /// </summary>
    public void setInfinityHpAndSp()
    {
        int[] hpAndSp = PlayerData.getInfinityPlayerSPHP(character.ToString());
        player.hp = Mathf.Min(hpAndSp[0], player.hpMax);
        sp = hpAndSp[1];
        RefreshHpSlider();
    }

    /// <summary>
    /// Shows the hero when it becomes the carousel's current one, hides it otherwise.
    /// </summary>
    public void SetActivate(bool isActivate)
    {
        gameObject.SetActive(isActivate);
    }

    void RefreshHpSlider()
    {
        hpSlider.SetValue(player.hpMax > 0 ? (float)player.hp / player.hpMax : 0);
    }
}
