/*
 * Acts as the static hub for pets: UI and pet objects subscribe to its events and fire them
 * through the On* methods. All pet data lives in TactilePlayerData under keys built from the slot
 * enum name plus a suffix, so PetSlot2's level is stored as PetSlot2Level. For level and star, a
 * stored 0 reads as 1. Each raiser checks for subscribers first, so firing with no listeners does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 宠物管理类（负责宠物逻辑及数据的存储与读取）
/// </summary>
public class PetsManager : MonoBehaviour
{
    public delegate void ShowEggHandler(bool isOpen);
    public delegate void PetsTurnHandler();
    public delegate void PetSpawnCoinsHandler(int _coins);
    public delegate void PetToBattleHandler();
    public delegate void PetDeleteHandler(PetSlotType _type, bool isDelete = false);
    public delegate void RefreshDataHandler();
    public delegate void OpenPetGroupHandler(bool isOpen);

    public static event PetsTurnHandler _petTurn;
    public static event PetSpawnCoinsHandler _petSpawnCoins;
    public static event PetToBattleHandler _petToBattle;
    public static event PetDeleteHandler _petDelete;
    public static event ShowEggHandler _showEgg;
    public static event RefreshDataHandler _refreshData;
    public static event OpenPetGroupHandler _openPetGroup;

    /// <summary>
    /// A static multiplier shared by all code; Pets.Awake resets it to 0 whenever a pet is created.
    /// </summary>
    public class ExpMult
    {
        static float expMult;

        public static float GetExpMult()
        {
            return expMult;
        }

        public static void SetExpMult(float _expMult)
        {
            expMult = _expMult;
        }

        public static void ClearExpMult()
        {
            expMult = 0f;
        }
    }

    public static void OnPetTurn()
    {
        Debug.Log("OnPetTurn");
        if (_petTurn != null)
            _petTurn();
    }

    public static void OnPetSpawnCoins(int _coins)
    {
        if (_petSpawnCoins != null)
            _petSpawnCoins(_coins);
    }

    public static void OnPetToBattle()
    {
        if (_petToBattle != null)
            _petToBattle();
    }

    public static void OnPetDelete(PetSlotType _type, bool isDelete = false)
    {
        if (_petDelete != null)
            _petDelete(_type, isDelete);
    }


    public static void OnShowEgg(bool isOpen)
    {
        if (_showEgg != null)
            _showEgg(isOpen);
    }

    public static void OnRefreshData()
    {
        if (_refreshData != null)
            _refreshData();
    }

    public static void OnOpenPetGroup(bool isOpen)
    {
        if (_openPetGroup != null)
            _openPetGroup(isOpen);
    }

    public static PetsType GetTargetPet()
    {
        return (PetsType)TactilePlayerData.GetInt("TargetPet");
    }

    public static void SetTargetPet(PetsType _pet)
    {
        TactilePlayerData.SetInt("TargetPet", (int)_pet);
    }

    //Level
    public static int GetSlotLevel(PetSlotType _type)
    {
        // A never-set level reads 0 and becomes 1, so a fresh slot is level 1 and its first
        // SlotLevelUp stores 2.
        if (TactilePlayerData.GetInt((_type.ToString() + "Level")) == 0)
            return 1;
        return TactilePlayerData.GetInt((_type.ToString() + "Level"));
    }

    public static void SlotLevelUp(PetSlotType _type)
    {
        TactilePlayerData.SetInt(_type.ToString() + "Level", GetSlotLevel(_type) + 1);
    }


    public static PetSlotType GetPetSlot()
    {
        return (PetSlotType)TactilePlayerData.GetInt("TargetPetSlot");
    }

    public static void SetPetSlot(PetSlotType _type)
    {
        TactilePlayerData.SetInt("TargetPetSlot", (int)_type);
    }

    //Star
    public static int GetSlotStar(PetSlotType _type)
    {
        if (TactilePlayerData.GetInt(_type.ToString() + "Star") == 0)
            return 1;
        return TactilePlayerData.GetInt(_type.ToString() + "Star");
    }

    public static void SetSlotStar(PetSlotType _type, int _star)
    {
        TactilePlayerData.SetInt(_type.ToString() + "Star", _star);
    }

    public static PetsType GetSlotPet(PetSlotType _slotType)
    {
        return (PetsType)TactilePlayerData.GetInt(_slotType.ToString() + "Pet");
    }

    public static bool isIdlePet(PetSlotType slotType)
    {
        // True only for a slot that holds a pet and is not the battle slot.
        if (slotType!=PetsManager.GetPetSlot())
        {
            PetsType type = PetsManager.GetSlotPet(slotType);
            if (type!=PetsType.None)
            {
                return true;
            }
        }

        return false;
    }

    public static void SetSlotPet(PetSlotType _slotType, PetsType _petsType)
    {
        TactilePlayerData.SetInt(_slotType.ToString() + "Pet", (int)_petsType);
    }

    public static void DeletePet(PetSlotType _slotType)
    {
        // Clears the pet and level; the star key stays until GetPet writes a new one.
        TactilePlayerData.SetInt(_slotType.ToString() + "Pet", 0);
        TactilePlayerData.SetInt(_slotType.ToString() + "Level", 0);
    }

    public static float GetPetStar()
    {
        if (TactilePlayerData.GetFloat("PetStar") == 0)
            return 1f;
        return TactilePlayerData.GetFloat("PetStar");
    }

    public static float GetStarMult()
    {
        if (TactilePlayerData.GetFloat("PetStar") == 0)
            return 1f;
        // Uses the same scale as GetDanmage's minimum: star 3 gives 1 + 2 × 0.5 = 2.
        return 1f + (TactilePlayerData.GetFloat("PetStar") - 1f) * 0.5f;
    }

    public static void SetPetStar(float _Star)
    {
        TactilePlayerData.SetFloat("PetStar", _Star);
    }

    public static void GetPet(PetsType _petsType, int _star)
    {
        // Expects a free slot; GetPetButton checks GetEnmptySlot before charging.
        PetSlotType _slotType = GetEnmptySlot();
        SetSlotPet(_slotType, _petsType);
        SetSlotStar(_slotType, _star);
    }

    public static PetSlotType GetEnmptySlot()
    {
        // Slots are tried in the order 1, 2, 3, and the first empty one wins; None means all three
        // are full.
        if (GetSlotPet(PetSlotType.PetSlot1) == PetsType.None)
            return PetSlotType.PetSlot1;
        else if (GetSlotPet(PetSlotType.PetSlot2) == PetsType.None)
            return PetSlotType.PetSlot2;
        else if (GetSlotPet(PetSlotType.PetSlot3) == PetsType.None)
            return PetSlotType.PetSlot3;
        return PetSlotType.None;
    }


    public static bool GetFreePet()
    {
        // Any nonzero value counts as claimed, and SetGetFreePet writes 1.
        return TactilePlayerData.GetInt("GetFreePet") != 0;
    }

    public static void SetGetFreePet()
    {
        TactilePlayerData.SetInt("GetFreePet", 1);
    }


    public static bool HasFinishedPetTip()
    {
        return TactilePlayerData.GetInt("PetTip") != 0;
    }

    public static void FinishedPetTip()
    {
        TactilePlayerData.SetInt("PetTip", 1);
    }
}
