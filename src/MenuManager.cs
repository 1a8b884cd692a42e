/*
 * Lets UI parts talk without references to each other: code that changes something calls an On*
 * method here, and every component that attached a handler to the matching static event reacts.
 * Most events carry only an isOpen flag, while others carry the hero, slot name, level info, skill
 * or index concerned. Because the events are static, they outlive scenes and keep every attached
 * handler reachable. A subscriber must therefore remove its handler, for example in OnDisable as
 * MissionTips does with its own event, or it is still called after its object is gone.
 */
using System;

/// <summary>
/// Static UI event hub: each event announces that a panel opened or closed (isOpen) or that the
/// named action happened; each On* raiser only raises its event, and does nothing without
/// subscribers.
/// </summary>
public static class MenuManager
{
    public delegate void PlayerSet(bool isOpen);
    public delegate void PlayerSelectorHandler(bool isOpen);
    public delegate void RefreshData(Players player);
    public delegate void PlayerSwitchHandler(Players player, CharacterLocalization localization);
    public delegate void PlayerUpdateEquipHandler(Players player, string slotName);
    public delegate void LevelInfoHandler(LevelInfos info);
    public delegate void OpenLevelHandler();
    public delegate void DifficultyHandler(bool isOpen);
    public delegate void SettingsHandler(bool isOpen);
    public delegate void ResetSpHandler(bool isOpen);
    public delegate void ShowUpgradeHandler(bool isOpen);
    public delegate void ShowHubHandler(bool isOpen);
    /// <summary>
    /// callback may be null, since OnStore defaults it to null, so a handler must test it before
    /// calling it.
    /// </summary>
    public delegate void StoreHandler(bool isOpen, bool isShowKey, Action callback);
    /// <summary>
    /// Characters plus SkillType pick one skill; for SkillType.Skill03 the stats in PlayerProptery
    /// depend on that skill, so they need RefreshData after an upgrade.
    /// </summary>
    public delegate void SkillUpgradeHandler(Characters character, SkillType skillType);
    public delegate void SkillUpgradeFinishedHandler();
    public delegate void UnlockPlayerHandler(Players player);
    public delegate void UnlockPlayerFinishedHandler(Players player);
    public delegate void SetPlayerToBattleHandler();
    public delegate void PlayerInfoButtonClickHandler();
    public delegate void AddStatsHandler();
    public delegate void PurchaseNewBiePackageHandler();
    public delegate void TapEquipHandler(bool isDown);
    public delegate void RefreshCountHandler();
    public delegate void ExtraGroupHandler(bool isOpen);
    public delegate void InfinityBattleHandler(bool isOpen);
    public delegate void OpenPackageHandler(int index);

    /// <summary>
    /// An event can be raised only inside its declaring class, and other code may only add or
    /// remove handlers, which is why each event has a public On* raiser below.
    /// </summary>
    public static event PlayerSet _playerSet;
    public static event PlayerSelectorHandler _playerSelector;
    public static event RefreshData _refreshData;
    public static event PlayerSwitchHandler _playerSwitch;
    public static event PlayerUpdateEquipHandler _playerUpdateEquip;
    public static event LevelInfoHandler _levelInfo;
    public static event OpenLevelHandler _openLevel;
    public static event DifficultyHandler _difficulty;
    public static event SettingsHandler _settings;
    public static event ResetSpHandler _resetSp;
    public static event ShowUpgradeHandler _showUpgrade;
    public static event ShowHubHandler _showHub;
    public static event StoreHandler _store;
    public static event SkillUpgradeHandler _skillUpgrade;
    public static event SkillUpgradeFinishedHandler _skillUpgradeFinished;
    public static event UnlockPlayerHandler _unlockPlayer;
    public static event UnlockPlayerFinishedHandler _unlockPlayerFinished;
    public static event SetPlayerToBattleHandler _setPlayerToBattle;
    public static event PlayerInfoButtonClickHandler _playerInfoButtonClick;
    public static event AddStatsHandler _addStats;
    public static event PurchaseNewBiePackageHandler _purchaseNewBiePackage;
    public static event TapEquipHandler _tapEquip;
    public static event RefreshCountHandler _refreshCount;
    public static event ExtraGroupHandler _extraGroup;
    public static event InfinityBattleHandler _infinityBattle;
    public static event OpenPackageHandler _openPackage;

    public static void OnPlayerSet(bool isOpen)
    {
        // An event with no handlers is a null field, and invoking it would throw
        // NullReferenceException; the same test guards every raiser.
        if (_playerSet != null)
        {
            // A multicast invocation runs the handlers one after another on the caller's thread,
            // in the order they were added; if one throws, the later ones are skipped and the
            // exception reaches the caller of OnPlayerSet.
            _playerSet(isOpen);
        }
    }

    public static void OnPlayerSelector(bool isOpen)
    {
        if (_playerSelector != null)
        {
            _playerSelector(isOpen);
        }
    }

    public static void OnRefreshData(Players player)
    {
        if (_refreshData != null)
        {
            _refreshData(player);
        }
    }

    public static void OnPlayerSwitch(Players player, CharacterLocalization localization)
    {
        if (_playerSwitch != null)
        {
            _playerSwitch(player, localization);
        }
    }

    public static void OnPlayerUpdateEquip(Players player, string slotName)
    {
        if (_playerUpdateEquip != null)
        {
            _playerUpdateEquip(player, slotName);
        }
    }

    public static void OnLevelInfo(LevelInfos info)
    {
        if (_levelInfo != null)
        {
            _levelInfo(info);
        }
    }

    public static void OnOpenLevel()
    {
        if (_openLevel != null)
        {
            _openLevel();
        }
    }

    public static void OnDifficulty(bool isOpen)
    {
        if (_difficulty != null)
        {
            _difficulty(isOpen);
        }
    }

    public static void OnSettings(bool isOpen)
    {
        if (_settings != null)
        {
            _settings(isOpen);
        }
    }

    public static void OnResetSp(bool isOpen)
    {
        if (_resetSp != null)
        {
            _resetSp(isOpen);
        }
    }

    public static void OnShowUpgrade(bool isOpen)
    {
        if (_showUpgrade != null)
        {
            _showUpgrade(isOpen);
        }
    }

    /// <summary>
    /// isTest is passed through as the event's isOpen.
    /// </summary>
    public static void OnShowHub(bool isTest)
    {
        if (_showHub != null)
        {
            _showHub(isTest);
        }
    }

    /// <summary>
    /// isShowKey opens the diamond tab; callback runs when the store closes.
    /// </summary>
    public static void OnStore(bool isOpen, bool isShowKey, Action callback = null)
    {
        if (_store != null)
        {
            // The hub keeps no reference to callback; running it when the store closes is left to
            // the handler.
            _store(isOpen, isShowKey, callback);
        }
    }

    public static void OnSkillUpgrade(Characters character, SkillType skillType)
    {
        if (_skillUpgrade != null)
        {
            _skillUpgrade(character, skillType);
        }
    }

    public static void OnSkillUpgradeFinished()
    {
        if (_skillUpgradeFinished != null)
        {
            _skillUpgradeFinished();
        }
    }

    public static void OnUnlockPlayer(Players player)
    {
        if (_unlockPlayer != null)
        {
            _unlockPlayer(player);
        }
    }

    /// <summary>
    /// Both unlock events carry the hero concerned; writing the unlock to the save is done by
    /// PlayerProptery.UnlockPlayer, and these events only announce it.
    /// </summary>
    public static void OnUnlockPlayerFinished(Players player)
    {
        if (_unlockPlayerFinished != null)
        {
            _unlockPlayerFinished(player);
        }
    }

    public static void OnSetPlayerToBattle()
    {
        if (_setPlayerToBattle != null)
        {
            _setPlayerToBattle();
        }
    }

    public static void OnPlayerInfoButtonClick()
    {
        if (_playerInfoButtonClick != null)
        {
            _playerInfoButtonClick();
        }
    }

    /// <summary>
    /// Carries no hero; spending a point happens in PlayerProptery.AddStr, AddAgi, AddMag or
    /// AddSta, which recompute the stats themselves.
    /// </summary>
    public static void OnAddStats()
    {
        if (_addStats != null)
        {
            _addStats();
        }
    }

    public static void OnPurchaseNewBiePackage()
    {
        if (_purchaseNewBiePackage != null)
        {
            _purchaseNewBiePackage();
        }
    }

    /// <summary>
    /// Raised when an equipment icon is pressed (true) and released (false).
    /// </summary>
    public static void OnTapEquip(bool isDown)
    {
        if (_tapEquip != null)
        {
            _tapEquip(isDown);
        }
    }

    /// <summary>
    /// Refreshes the coin and diamond labels.
    /// </summary>
    public static void OnRefreshCount()
    {
        if (_refreshCount != null)
        {
            _refreshCount();
        }
    }

    /// <summary>
    /// As with the other isOpen events, the hub keeps no record of which panels are open, so it
    /// cannot report the current state to a caller.
    /// </summary>
    public static void OnExtraGroup(bool isOpen)
    {
        if (_extraGroup != null)
        {
            _extraGroup(isOpen);
        }
    }

    public static void OnInfinityBattle(bool isOpen)
    {
        if (_infinityBattle != null)
        {
            _infinityBattle(isOpen);
        }
    }

    public static void OnOpenPackage(int index)
    {
        if (_openPackage != null)
        {
            // index is passed on unchecked; what range is valid is up to the handlers.
            _openPackage(index);
        }
    }
}
