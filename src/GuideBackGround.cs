/*
 * Hides the guide background at start by scaling bg to zero: from Extra_Module on it also removes
 * the parent's CanvasGroup, and on Level_05 it is hidden while HasPlayerToBattle is 0 and the
 * tutorial has not been cancelled.
 */
using UnityEngine;

public class GuideBackGround : MonoBehaviour {
    public GameObject bg;
	// Use this for initialization
	void Start () {
        if (Manager.TargetLevel >= GuideLevel.Extra_Module)
        {
            bg.transform.localScale = Vector3.zero;
            Destroy(bg.transform.parent.GetComponent<CanvasGroup>());
        }
        if (Manager.TargetLevel == GuideLevel.Level_05 && HelpManager.HasPlayerToBattle == 0 && !SlashTools.cancelTutorial)
        {

            bg.transform.localScale = Vector3.zero;
        }
    }
	
	
}
