/*
 * Maps tag strings to UI objects inside one camera's hierarchy and moves hint objects onto those
 * targets across cameras. Each manager builds its dictionary in Start from the serialized targets
 * and is named by tagName or, when that is empty, by its object name. getTipTargetManager finds a
 * manager in the scene by either name. Looking up or positioning certain keys also shows a shared
 * guide mask and sets its material's mask offset and cutoff. The BattleUiCamera, PlayerInfoCamera
 * and, on Extra_Module and later levels, UICamera managers hide that mask at start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;
using System;

/// <summary>
/// One inspector entry pairing a lookup key with its object.
/// </summary>
[Serializable]
public class TipTarget
{
    public string tagName;
    public GameObject target;
}

public class TipTargetManager : MonoBehaviour 
{
    //计算坐标所用的摄像机,默认是游戏对象所在的摄像机
    Camera targetCamera;
    public string tagName;
    public TipTarget[] targets;
    /// <summary>
    /// Filled in Start, so lookups through getGameObjByTag need Start to have run first.
    /// </summary>
    Dictionary<string , GameObject> targetDic;
    /// <summary>
    /// Static and shared by every manager: whichever instance finds it first holds it, and a scale
    /// of zero or one hides or shows it.
    /// </summary>
    static GameObject guideBackGround;
    static Dictionary<string, int> fc;
    // Use this for initialization
    void Start()
    {
        targetCamera = gameObject.GetComponentInParent<Camera>();
        targetDic = new Dictionary<string, GameObject>();
        if (tagName == null || tagName.Length == 0)
            tagName = gameObject.name;
        foreach (TipTarget target in targets)
        {
            // A repeated key keeps the last entry's object.
            targetDic[target.tagName] = target.target;
        }
        

        if (tagName == "BattleUiCamera" || tagName == "PlayerInfoCamera" || (tagName == "UICamera"&& Manager.TargetLevel >= GuideLevel.Extra_Module))
        {
            // Takes the first GuideBackGround-tagged object and hides it by scaling it to zero.
            guideBackGround = GameObject.FindGameObjectsWithTag("GuideBackGround")[0];
            guideBackGround.transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// 把这个摄像机中的世界坐标转换为其他摄像机上的世界坐标
    /// </summary>
    /// <param name="thisPos"></param>
    /// <param name="otherCamera"></param>
    /// <returns></returns>
    public Vector3 thisCameraToOtherCameraPosition(Vector3 thisPos, Camera otherCamera)
    {
        // Keeps the point's offset from its camera: this camera at (0,0,-10), the other at
        // (100,0,-10) and thisPos (2,3,0) give (102,3,0). Camera rotation and size are not
        // considered.
        Vector3 thisCameraPos = targetCamera.transform.position;
        Vector3 camera2Pos = otherCamera.transform.position;
        return camera2Pos + thisPos - thisCameraPos;
    }

    /// <summary>
    /// 把这个对象中的世界坐标转换为其他摄像机上的世界坐标
    /// </summary>
    /// <param name="targetTagName"></param>
    /// <param name="otherCamera"></param>
    /// <returns></returns>
    public Vector3 objToOtherCameraPosition(string targetTagName , Camera otherCamera)
    {
        GameObject target = getGameObjByTag(targetTagName);
        return thisCameraToOtherCameraPosition(target.transform.position, otherCamera);
    }

    /// <summary>
    /// 把这个提示栏摄像机中制定的对象中的世界坐标转换为obj的世界坐标
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="targetTagName"></param>
    public void objToTargetPostion(GameObject obj , string targetTagName)
    {
        if (targetTagName == "playerInfo")
        {
            changeGuideBackGround(new Vector2(-0.25f, 0.3f), 0.404f);
        }
        if (targetTagName == "toMap")
        {
            changeGuideBackGround(new Vector2(-0.35f, 0.3f), 0.404f);
        }

        // The destination camera is the nearest Camera on obj or its parents.
        Camera otherCamera = obj.GetComponentInParent<Camera>();
        GameObject target = getGameObjByTag(targetTagName);
        obj.transform.position = thisCameraToOtherCameraPosition(target.transform.position, otherCamera);
        Debug.Log(targetTagName+":"+ thisCameraToOtherCameraPosition(target.transform.position, otherCamera));
        Debug.Log("x" + Screen.width + ",y:" + Screen.height);
    }

    /// <summary>
    /// 显示引导遮罩,设置遮罩镂空的偏移和裁剪值
    /// </summary>
    /// <param name="vec2"></param>
    /// <param name="cutOff"></param>
    static void changeGuideBackGround(Vector2 vec2 , float cutOff)
    {
        if (guideBackGround == null)
            guideBackGround = GameObject.FindGameObjectsWithTag("GuideBackGround")[0];
        Vector2 vec = new Vector2(vec2.x , vec2.y);
        // The offset and cutoff go to the Image material's "_Mask" and "_Cutoff" properties; the
        // scale of one then makes the mask visible.
        guideBackGround.GetComponent<Image>().material.SetTextureOffset("_Mask", vec);
        guideBackGround.GetComponent<Image>().material.SetFloat("_Cutoff", cutOff);
        guideBackGround.transform.localScale = Vector3.one;
        Debug.Log("old:(" + vec2.x + "," + vec2.y + ")");
        Debug.Log("new:(" + vec.x + "," + vec.y + ")");
    }

    static void closeGuideBackGround()
    {
        if (guideBackGround == null)
            guideBackGround = GameObject.FindGameObjectsWithTag("GuideBackGround")[0];
        guideBackGround.transform.localScale = Vector3.zero;
    }

    
    /// <summary>
    /// Static form that first finds the manager by name, then places obj as the instance method
    /// does.
    /// </summary>
    public static void objToTargetPostion(GameObject obj, string targetManagerTag, string targetTagName)
    {
        TipTargetManager manager = getTipTargetManager(targetManagerTag);
        manager.objToTargetPostion(obj, targetTagName);
    }

    /// <summary>
    /// 获得详目标
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public GameObject getGameObjByTag(string tagName)
    {
        if (targetDic.ContainsKey(tagName))
        {
            // Keys "level1" to "level5" also show the guide mask with their own offset, so
            // SetTargetActive on those keys does too.
            switch (tagName)
            {
              case "level1":
                changeGuideBackGround(new Vector2(0.19f, 0.24f), 0.404f);
                 break;
              case "level2":
                changeGuideBackGround(new Vector2(0.22f, 0.1f), 0.404f);
                 break;
              case "level3":
                changeGuideBackGround(new Vector2(0.14f, 0.19f), 0.404f);
                 break;
              case "level4":
                changeGuideBackGround(new Vector2(0.08f, 0.2f), 0.404f);
                 break;
              case "level5":
                changeGuideBackGround(new Vector2(0.09f, 0.05f), 0.404f);
                 break;
            }
            return targetDic[tagName];
        }
        // Unknown keys give null without touching the mask.
        return null;


    }
    public void SetTargetActive(string tagName, bool value)
    {
        GameObject target = getGameObjByTag(tagName);
        // Unknown keys are skipped.
        if (target != null)
        {
            target.SetActive(value);
        }
    }

	/// <summary>
	/// 根据Tag获得逻辑对象
	/// </summary>
	/// <param name="tagName"></param>
	/// <returns></returns>
    public static TipTargetManager getTipTargetManager(string tagName)
    {

        // Scans every active TipTargetManager and returns the first whose tagName or object name
        // matches, or null.
        TipTargetManager[] managers = FindObjectsOfType<TipTargetManager>();
        foreach (TipTargetManager manager in managers)
        {
            if (manager.tagName == tagName || manager.gameObject.name == tagName)
                return manager;
        }
        return null;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
