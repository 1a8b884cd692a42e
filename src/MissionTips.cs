using UnityEngine;

/// <summary>
/// Red dot of the mission button: shown while any mission's award can be claimed.
/// </summary>
public class MissionTips : MonoBehaviour
{
    public delegate void CheckMissionTipsHandler(bool hasTips);
    public static event CheckMissionTipsHandler _checkMissionTips;

    public GameObject tips;

    void OnEnable()
    {
        _checkMissionTips += Handle_checkMissionTips;
        Handle_checkMissionTips(hasCanReceive());
    }

    void OnDisable()
    {
        _checkMissionTips -= Handle_checkMissionTips;
    }

    void Handle_checkMissionTips(bool hasTips)
    {
        tips.SetActive(hasTips);
    }

    /// <summary>
    /// true: a mission has just become claimable. false: one was claimed, so every status is
    /// checked again.
    /// </summary>
    public static void OnCheckMissionTips(bool hasTips)
    {
        if (!hasTips)
        {
            hasTips = hasCanReceive();
        }
        if (_checkMissionTips != null)
        {
            _checkMissionTips(hasTips);
        }
    }

    public static bool hasCanReceive()
    {
        foreach (TaskType type in System.Enum.GetValues(typeof(TaskType)))
        {
            if (type != TaskType.None && PlayerData.getMissionStatusByType(type) == (int)TaskStatus.CanReceive)
            {
                return true;
            }
        }
        return false;
    }
}
