/*
 * Runs in the loading scene. It shows one random tip and animates the loading text. After one
 * second it loads LoadingManager.levelName asynchronously.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class LoaidngTipSwitch : MonoBehaviour {

	public List<GameObject> tips ; 
	public Text loading;

	void Awake () {
		// The integer Random.Range excludes its upper bound, so random is a valid index. With an
		// empty list, no tip is shown.
		int random = Random.Range (0, tips.Count);
		for (int i = 0; i < tips.Count; i++) {
			if(i == random ){
				tips[i].SetActive (true);
			}else{
				tips[i].SetActive (false);
			}
		}
		// Loops(-1) with Yoyo repeats the text tween back and forth until the scene changes.
		Holoville.HOTween.HOTween.To (loading, 1f, new Holoville.HOTween.TweenParms ().Prop ("text","努力加载中........").Loops(-1,Holoville.HOTween .LoopType .Yoyo ).Ease(Holoville.HOTween .EaseType .EaseOutQuad ));
		StartCoroutine (LoadingLevel ());
	}

	IEnumerator LoadingLevel(){
		// This is a scaled-time wait, which relies on LoadingManager having reset Time.timeScale
		// to 1.
		yield return new WaitForSeconds(1f);
		AsyncOperation async = Application.LoadLevelAsync (LoadingManager.levelName);
		yield return async ;
	}
}
