using UnityEngine;

/// <summary>
/// Shows and hides the screen roots (one camera with its canvas each). The roots in the scene are
/// switched with SetActive; the gift, mission, rank and equipment-guide panels destroy themselves
/// on close, so they are instantiated from their prefabs each time they are shown.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public GameObject playerSelectCamera;
    public GameObject uiCamera;
    public GameObject playerInfoCamera;
    public GameObject upEquipCamera;
    public GameObject levelCamera;
    public GameObject towerCamera;
    public GameObject treasureCamera;
    public GameObject tipCamera;
    public GameObject smallTipCamera;

    /// <summary>Prefab whose root holds GiftManager.</summary>
    public GameObject giftCameraPrefab;
    /// <summary>Prefab whose root holds MissionManager.</summary>
    public GameObject missionCameraPrefab;
    /// <summary>Prefab whose root holds Rank.</summary>
    public GameObject rankCameraPrefab;
    /// <summary>Prefab whose root holds EquipGuide.</summary>
    public GameObject equipGuideCameraPrefab;

    GameObject giftCamera;
    GameObject missionCamera;
    GameObject rankCamera;
    GameObject equipGuideCamera;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the open instance of a self-destroying panel, or a new one when there is none.
    /// </summary>
    GameObject showPanel(ref GameObject panel, GameObject prefab)
    {
        if (panel == null)
        {
            panel = Instantiate(prefab);
        }
        panel.SetActive(true);
        return panel;
    }

    public void showPlayerSelectCamera()
    {
        playerSelectCamera.SetActive(true);
    }

    public void closePlayerSelectCamera()
    {
        playerSelectCamera.SetActive(false);
    }

    public void showUICamera()
    {
        uiCamera.SetActive(true);
    }

    public void closeUICamera()
    {
        uiCamera.SetActive(false);
    }

    /// <summary>
    /// Returns the root, which holds MyPlayerSettings.
    /// </summary>
    public GameObject showPlayerInfoCamera()
    {
        playerInfoCamera.SetActive(true);
        return playerInfoCamera;
    }

    public void closePlayerInfoCamera()
    {
        playerInfoCamera.SetActive(false);
    }

    /// <summary>
    /// The upgrade screen switches the drag rules of InvertroyManager to the upgrade slots, and
    /// closing it back to the worn slots.
    /// </summary>
    public void showUpEquipCamera()
    {
        InvertroyManager.operType = OperType.upgrade;
        upEquipCamera.SetActive(true);
    }

    public void closeUpEquipCamera()
    {
        InvertroyManager.operType = OperType.OperType_CaseAndPackage;
        upEquipCamera.SetActive(false);
    }

    public void showLevelCamera()
    {
        levelCamera.SetActive(true);
    }

    public void closeLevelCamera()
    {
        levelCamera.SetActive(false);
    }

    public void showtowerCamera()
    {
        towerCamera.SetActive(true);
    }

    public void closeTowerCamera()
    {
        towerCamera.SetActive(false);
    }

    public void showTreasureCamera()
    {
        treasureCamera.SetActive(true);
    }

    public void closeTreasureCamera()
    {
        treasureCamera.SetActive(false);
    }

    public void showTipCamera()
    {
        tipCamera.SetActive(true);
    }

    public void showSmallTipCamera()
    {
        smallTipCamera.SetActive(true);
    }

    /// <summary>
    /// Returns the root, which holds GiftManager.
    /// </summary>
    public GameObject showGiftCamera()
    {
        return showPanel(ref giftCamera, giftCameraPrefab);
    }

    public void showMissionCamera()
    {
        showPanel(ref missionCamera, missionCameraPrefab);
    }

    public void showRankCamera()
    {
        showPanel(ref rankCamera, rankCameraPrefab);
    }

    public void showEquipGuideCamera()
    {
        showPanel(ref equipGuideCamera, equipGuideCameraPrefab);
    }
}
