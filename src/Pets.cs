/*
 * Base class for every pet. It wires Spine animation events to virtual handlers and listens to
 * PetsManager's static events. It also supplies the shared damage, crit, targeting and tween code
 * that subclasses call from their event handlers. Start records the spawn position that MoveBack
 * returns to, and MoveToTarget fills attackTarget for the subclass's hit. Damage and property
 * values scale with the slot's saved level and a star value, where 0 means the star saved for the
 * battle pet.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Holoville.HOTween;

public class Pets : MonoBehaviour
{
    [HideInInspector]
    public GameObject attackTarget;
    [HideInInspector]
    public GameObject[] attackTargets;


    public Vector2 defaultDanmage;
    public float defaultProperty;
    public float countPerLevel;
    /// <summary>
    /// Read from the upgrade data on each access, so all pets share one cap.
    /// </summary>
    public int levelMax{ get { return  DataRead.getInstance().getPetUpDataManager().getPetUpMaxLevel();  }}

    public PetsType petType;
    public PetColorType colorType;

    Vector3 startPos;

    public SpriteRenderer star;

    public SkeletonAnimation ani;

    [HideInInspector]
    public EffectManager effects;

	// Use this for initialization
    public virtual void Awake()
    {
        // Each new pet resets the shared experience multiplier to 0.
        PetsManager.ExpMult.ClearExpMult();
         GameObject go = GameObject.Find("EffectManager");
        if (go)
        {
            effects = go.GetComponent<EffectManager>();
        }
    }

    
    public virtual void Start()
    {
        // A subclass that overrides Start must call this base version, or it receives no animation
        // events.
        ani.state.Event += HandleEvent;
        ani.state.Complete += HandleComplete;

        // Saved once here for MoveBack to tween back to, so the pet must be placed before Start
        // runs, as PetSlot does right after Instantiate.
        startPos = transform.position;

    }

 
    public virtual void HandleComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString() == "Skill" || state.ToString() == "Attack")
        {
            Manager.Level.OnPlayerTrun();
        }
    }

    void OnEnable()
    {
        PetsManager._petTurn += Handle_petTurn;
        PetsManager._openPetGroup += Handle_openPetGroup;
        PetsManager._petSpawnCoins += Handle_petSpawnCoins;
    }

    public virtual void Handle_petSpawnCoins(int  _coins)
    {
    }

    void Handle_openPetGroup(bool isOpen)
    {
        // Closing the pet group destroys every pet; PetSlot re-creates them on its next refresh.
        if (!isOpen)
        {
            Destroy(gameObject);
        }
    }

    public virtual void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
    }

    public virtual void Handle_petTurn()
    {
        
    }

    void OnDisable()
    {

        PetsManager._petTurn -= Handle_petTurn;
        PetsManager._openPetGroup -= Handle_openPetGroup;
        PetsManager._petSpawnCoins -= Handle_petSpawnCoins;
    }

    public void PlayAnimation(string animationName)
    {
        // Track 0 plays the clip once, then Idle is queued on the same track to loop after it.
        ani.state.SetAnimation(0, animationName, false);
        ani.state.AddAnimation(0, "Idle", true, 0f);
    }


    public bool IsCrit()
    {
        // Random.Range with floats includes both ends, so this is true about 10% of the time.
        return Random.Range(0f, 100f) <= 10f;
    }


    public void SetPetStar(PetStarType _type)
    {
        star.sprite = Resources.Load<Sprite>("Sprites/" + _type.ToString());
    }


    /// <summary>
    /// Example with defaultDanmage (10, 20), countPerLevel 2, level 3 and star 2. The minimum is
    /// (10 + 6) × 1.5 = 24 and the maximum is (20 + 6) × 1.65 = 42.9, so higher stars widen the
    /// range upward. With _isNextLevel the level is taken as 4.
    /// </summary>
    public Vector2 GetDanmage(PetSlotType _slotType, float _star = 1, bool _isNextLevel = false)
    {
        int level = PetsManager.GetSlotLevel(_slotType);

        if (_isNextLevel)
        {
            level += 1;
        }

        // A star of 0 means the global PetStar saved when a pet went to battle, which itself reads
        // as 1 if never set.
        if (_star == 0)
        {
            _star = PetsManager.GetPetStar();
        }

        float _starMult = 1 + (_star - 1) * 0.5f;   //升级星宠物伤害的增加比例，原为0.5

        float _maxMult = 1 + (_star - 1) * 0.65f;


        return  new Vector2((defaultDanmage.x + level * countPerLevel)*_starMult,(defaultDanmage.y + level * countPerLevel)*_maxMult);


    }

    /// <summary>
    /// Unlike GetDanmage, an omitted star defaults to 0 here and so reads the saved battle star.
    /// Example: defaultProperty 5, countPerLevel 1, level 2 and star 3 give (5 + 2) × 2 = 14.
    /// </summary>
    public float GetProperty(PetSlotType _slotType, float _star = 0, bool _isNextLevel = false)
    {
        int level = PetsManager.GetSlotLevel(_slotType);
        if (_isNextLevel)
        {
            level += 1;
        }

        if (_star == 0)
            _star = PetsManager.GetPetStar();

        float _starMult = 1 + (_star - 1) * 0.5f;   //升级星宠物伤害的增加比例，原为0.5

        
        return (defaultProperty + level * countPerLevel) * _starMult;

    }


    public void MoveToTarget(float _time)
    {
        attackTarget = GetAttackTraget();
        // The pet stops at the left edge of the target's collider, 0.1 below its pivot, and keeps
        // its own z.
        Vector3 pos = new Vector3(attackTarget.GetComponent<Collider2D>().bounds.min.x, attackTarget.transform.position.y -0.1f, transform.position.z);
    
		HOTween.To(transform, _time, new TweenParms().Prop("position", pos).Ease(EaseType.EaseOutSine));

    }

    public void MoveBack(float _time)
    {
		HOTween.To(transform, _time, new TweenParms().Prop("position", startPos).Ease(EaseType.EaseOutSine));
    }
    
    //Gets the attack traget.Random
    public GameObject GetAttackTraget()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Needs at least one Enemy-tagged object. The int overload of Random.Range excludes the
        // upper bound, so each index it returns is valid.
        return enemies[Random.Range(0, enemies.Length)];
    }

    public GameObject GetHpLessPlayer()
    {
        // Starting at 1 means only players whose bar value is below 1 qualify. With none, the
        // result is null, and on ties the first one found is kept.
        float lessPlayerHp=1;
        GameObject target=null;
        GameObject[] players=GameObject.FindGameObjectsWithTag("Player");
        if(players.Length>0)
            foreach(GameObject player in players)
        {
            Players p=player.GetComponent<Players>();
            if(p.hpSlider.GetValue()<lessPlayerHp)
            {
                lessPlayerHp=p.hpSlider.GetValue();
                target=player;
            }
        }
        return target;

    }

    public GameObject[] GetAllPlayer()
    {
        return GameObject.FindGameObjectsWithTag("Player");
    }

    public GameObject[] GetAllEnemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy");
    }

    public PetInfos petInfos(PetSlotType _slotType, int star=1)
    {
	    // Always returns the Chinese text; petInfos_EN is not reached through this method.
	    return petInfos_CN(_slotType, star);
    }

    public virtual PetInfos petInfos_CN(PetSlotType _slotType, int star=1)
    {
        // The base version returns null, so RefreshData needs every pet subclass to override this.
        return null;
    }

    public virtual PetInfos petInfos_EN(PetSlotType _slotType, int star=1)
    {
        return null;
    }
    

    public virtual void ToBattle()
    {
    }
}
