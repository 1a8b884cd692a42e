using UnityEngine;

/// <summary>
/// The receive-state objects of one gift reward; GiftManager.setGiftButtonGroup shows one of them.
/// specialButton may be left empty.
/// </summary>
[System.Serializable]
public class GiftButtonGroup
{
    public GameObject cantReceive;
    public GameObject canReceive;
    public GameObject hasReceive;
    public GameObject specialButton;
}
