using UnityEngine;

/// <summary>
/// Opens a feature panel by its button id, for callers outside the main menu (mission "go to").
/// </summary>
public class UIButtonManager : MonoBehaviour
{
    public static UIButtonManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Pet: the pet group; Infinity: the endless battle; Tanxian: the tower panel; Xunbao: the
    /// treasure hunt panel (in place of the hero select screen, as Settings does).
    /// </summary>
    public void buttonClick(UIButtonEnum button)
    {
        switch (button)
        {
            case UIButtonEnum.Pet:
                PetsManager.OnOpenPetGroup(true);
                break;
            case UIButtonEnum.Infinity:
                MenuManager.OnInfinityBattle(true);
                break;
            case UIButtonEnum.Tanxian:
                UIController.Instance.showtowerCamera();
                break;
            case UIButtonEnum.Xunbao:
                UIController.Instance.closePlayerSelectCamera();
                UIController.Instance.showTreasureCamera();
                break;
        }
        AudioManager.OnAudioPlay("Button01");
    }
}
