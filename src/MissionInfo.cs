using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mission panel; rows sort by status (1 claimable, 2 in progress, 3 claimed).
/// </summary>
public class MissionInfo : MonoBehaviour, IComparable<MissionInfo>
{
    public TaskType type;
    public int status;

    public new Text name;
    public Text desc;
    public Text progress;
    public Text awardNumber1;
    public Text awardNumber2;

    public Image icon;
    public Image awardIcon1;
    public Image awardIcon2;

    public GameObject gotoBtn;
    public GameObject receiveBtn;
    public GameObject hasReceiveBtn;

    public int CompareTo(MissionInfo other)
    {
        return status.CompareTo(other.status);
    }
}
