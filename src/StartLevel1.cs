/*
 * Points a bobbing hand image at the current target level's button on the Home scene map.
 * TargetSearch runs 0.1 s after Start when TargetLevel equals levelID, and again after each
 * level-open event. It finds the target through the "LevelCamera" manager and moves this object
 * into its own camera's space. Level info or an opened player selector hides the image and stops
 * the tween. Level info for a level above five deactivates the object while the tutorial is on.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class StartLevel1 : MonoBehaviour {

    public GameObject[] buttons;
    public int levelID;
    TipTargetManager targetManager;
    Camera thisCamera;
	// Use this for initialization
    void Start()
    {
        if (!SlashTools.cancelTutorial)
        {
            if (Manager.TargetLevel == levelID && Application.loadedLevelName == "Home" && !SlashTools.cancelTutorial)
            {
                Invoke("TargetSearch", 0.1f);
            }
        }
    }
    void TargetSearch()
    {
        targetManager = TipTargetManager.getTipTargetManager("LevelCamera");
        thisCamera = GetComponentInParent<Camera>();
        // For TargetLevel 3 the key is "level3"; a level key from one to five also repositions the
        // guide mask.
        GameObject levelTarget = targetManager.getGameObjByTag("level" + Manager.TargetLevel);
        if (levelTarget != null)
        {
            gameObject.GetComponent<Image>().enabled = true;
            transform.position = targetManager.thisCameraToOtherCameraPosition(levelTarget.transform.position, thisCamera);
            // Shifts 5 right and 120 up in local units from the converted point.
            transform.localPosition += new Vector3(5f, 120f, 0);
            // Yoyo loop between the current position and one 0.5 lower and 1 smaller in z, one
            // second each way.
            HOTween.To(transform, 1, new TweenParms().Prop("position", transform.position - new Vector3(0, 0.5f, 1)).Loops(-1, LoopType.Yoyo));
        }
    }

    void OnEnable()
    {
        MenuManager._levelInfo += Handle_levelInfo;
        MenuManager._openLevel += Handle_openLevel;
        MenuManager._playerSelector += Handle_playerSelector;
    }

    void Handle_openLevel()
    {
        if (!SlashTools.cancelTutorial)
        {
            Invoke("TargetSearch", 0.1f);
        }
    }

    void Handle_levelInfo(LevelInfos info)
    {
        if (info.levelID > 5 && !SlashTools.cancelTutorial)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.GetComponent<Image>().enabled = false;
            HOTween.Kill(transform);
        }
    }
    void Handle_playerSelector(bool isOpen)
    {
        if (isOpen == true)
        {
            gameObject.GetComponent<Image>().enabled = false;
            HOTween.Kill(transform);
        }
    }

    void OnDisable()
    {
        MenuManager._levelInfo -= Handle_levelInfo;
        MenuManager._openLevel -= Handle_openLevel;
        MenuManager._playerSelector -= Handle_playerSelector;
    }
}
