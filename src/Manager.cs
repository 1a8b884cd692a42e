/*
 * Keeps menu and battle state in static members that last for the whole run and are shared by
 * every scene, with no owning object. The tutorial step is read live from PlayerData. The chosen
 * level, the difficulty and the battle totals are plain fields that other code writes and reads,
 * and ClearExpMult is the only member here that sets one of them back. The nested Level and Skills
 * classes hold the battle events: each raiser invokes its event only when a handler is attached,
 * so raising one with no listeners does nothing.
 */
using UnityEngine;

/// <summary>
/// Static game state shared between the menus and the battle: the tutorial step, the chosen level
/// and difficulty, the battle's running totals and the battle events (Manager.Level, Manager.Skills).
/// </summary>
public static class Manager
{
    /// <summary>
    /// Tutorial step 1..5, 6 (GuideLevel.Extra_Module) and above once the tutorial is over.
    /// </summary>
    public static int TargetLevel
    {
        // There is no setter, and each read goes to PlayerData, so the value always matches the
        // saved step.
        get { return PlayerData.TargetLevel; }
    }

    public static bool isToCamp;
    /// <summary>
    /// LevelInfos.passIsClear reads this, so changing it changes which clear state IsClear reports
    /// for every level.
    /// </summary>
    public static int difficultyLevel;
    /// <summary>
    /// The level being played; an empty normal level until one is chosen, since the hero screens
    /// read its levelType too.
    /// </summary>
    public static LevelInfos levelInfo { get; set; } = new LevelInfos();
    /// <summary>
    /// This class does not keep it in step with levelInfo.levelID; the two are separate fields.
    /// </summary>
    public static int levelId;

    public static bool isOpenBox;
    public static bool hasPlayerLevelUp;

    /// <summary>
    /// Exp multiplier of the current battle; 1 means no bonus.
    /// </summary>
    public static float expMult = 1;
    /// <summary>
    /// The battle totals are plain fields, and nothing in this class resets exp, expAddSpeed, keys,
    /// coins or diamonds.
    /// </summary>
    public static float exp;
    public static float expAddSpeed;
    public static int keys;
    public static int coins;
    public static int diamonds;

    /// <summary>
    /// For example, expMult 1.5 gives true whether or not the purchase exists, while expMult 1
    /// gives true only with the purchase. A value of 1 or below counts as no battle bonus.
    /// </summary>
    public static bool hasExpMult()
    {
        return expMult > 1 || PlayerData.HasPurchaseMoreEXP();
    }

    public static void ClearExpMult()
    {
        // Only the multiplier is reset; the exp already gathered stays as it is.
        expMult = 1;
    }

    /// <summary>
    /// Battle events; each On* raiser only raises its event.
    /// </summary>
    public static class Level
    {
        public delegate void Victroy(victroyType type);
        public delegate void ShowPlayerInfo(CharacterLocalization localization, Characters character, PlayerProptery player, Vector3 pos);
        public delegate void ShowEnemyInfo(CharacterLocalization localization, Enemys enemy, Vector3 pos);
        public delegate void BoolEvent(bool value);
        public delegate void MoveNextFloor(int id);
        public delegate void LevelEvent();

        /// <summary>
        /// These events are static, so a handler keeps its subscriber referenced and keeps being
        /// called until it is removed.
        /// </summary>
        public static event Victroy _victroy;
        public static event LevelEvent _openChest;
        public static event LevelEvent _gameOver;
        public static event ShowPlayerInfo _showPlayerInfo;
        public static event ShowEnemyInfo _showEnemyInfo;
        public static event BoolEvent _openPotionBag;
        public static event LevelEvent _showPotionTip;
        public static event LevelEvent _useSpPotion;
        public static event LevelEvent _showChestFinished;
        public static event LevelEvent _showVictroyButtonFinished;
        public static event LevelEvent _extraSkillFinished;
        public static event LevelEvent _showNextFloorButton;
        public static event MoveNextFloor moveNextFloor;
        public static event LevelEvent _destroyDeadEnemy;
        public static event LevelEvent _playerTrun;
        public static event BoolEvent _autoFight;

        public static void OnVictroy(victroyType type)
        {
            // Handlers run one after another on the caller's call, before OnVictroy returns. An
            // exception in one handler stops the ones after it.
            if (_victroy != null)
            {
                _victroy(type);
            }
        }

        public static void OnOpenChest()
        {
            // BoxAni.OpenBox raises this after it has charged the diamonds and granted the reward,
            // so listeners already see the updated resources.
            if (_openChest != null)
            {
                _openChest();
            }
        }

        public static void OnGameOver()
        {
            if (_gameOver != null)
            {
                _gameOver();
            }
        }

        public static void OnShowPlayerInfo(CharacterLocalization localization, Characters character, PlayerProptery player, Vector3 pos)
        {
            if (_showPlayerInfo != null)
            {
                _showPlayerInfo(localization, character, player, pos);
            }
        }

        public static void OnShowEnemyInfo(CharacterLocalization localization, Enemys enemy, Vector3 pos)
        {
            if (_showEnemyInfo != null)
            {
                _showEnemyInfo(localization, enemy, pos);
            }
        }

        public static void OnOpenPotionBag(bool isOpen)
        {
            if (_openPotionBag != null)
            {
                _openPotionBag(isOpen);
            }
        }

        public static void OnShowPotionTip()
        {
            if (_showPotionTip != null)
            {
                _showPotionTip();
            }
        }

        public static void OnUseSpPotion()
        {
            if (_useSpPotion != null)
            {
                _useSpPotion();
            }
        }

        public static void OnShowChestFinished()
        {
            if (_showChestFinished != null)
            {
                _showChestFinished();
            }
        }

        public static void OnShowVictroyButtonFinished()
        {
            if (_showVictroyButtonFinished != null)
            {
                _showVictroyButtonFinished();
            }
        }

        public static void OnExtraSkillFinished()
        {
            if (_extraSkillFinished != null)
            {
                _extraSkillFinished();
            }
        }

        public static void OnShowNextFloorButton()
        {
            if (_showNextFloorButton != null)
            {
                _showNextFloorButton();
            }
        }

        /// <summary>
        /// Raises moveNextFloor with the floor reached (PlayerData's endless-battle step).
        /// </summary>
        public static void OnMoveNextFloor()
        {
            // The endless-battle step is read from PlayerData only when the event has handlers,
            // and it is read at the moment of raising. For example, if the step is 3 at the call,
            // every handler receives 3.
            if (moveNextFloor != null)
            {
                moveNextFloor(PlayerData.getCurInfinityBattleStep());
            }
        }

        public static void OnDestroyDeadEnemy()
        {
            if (_destroyDeadEnemy != null)
            {
                _destroyDeadEnemy();
            }
        }

        /// <summary>
        /// Hands the turn back to the player (spelled so).
        /// </summary>
        public static void OnPlayerTrun()
        {
            if (_playerTrun != null)
            {
                _playerTrun();
            }
        }

        public static void OnAutoFight(bool isAuto)
        {
            if (_autoFight != null)
            {
                _autoFight(isAuto);
            }
        }
    }

    /// <summary>
    /// Skill events of the battle.
    /// </summary>
    public static class Skills
    {
        public delegate void UseSkill();

        public static event UseSkill _useSkill;

        public static void OnUseSkill()
        {
            // The event takes no arguments, so it only signals that a skill was used.
            if (_useSkill != null)
            {
                _useSkill();
            }
        }
    }
}
