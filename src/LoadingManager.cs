/*
 * Switches scenes through the "Loading" scene. The target name is kept in the static levelName,
 * which that scene reads, and the previous target is kept in fromLevel.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	
	public static string levelName;
	public static string fromLevel ;	
	public static void LoadingLevel(string name){
		// Time scale is reset so that the scaled waits in the loading scene are not frozen by a
		// paused game.
		Time.timeScale = 1f ;
		Application.LoadLevel ("Loading");
		fromLevel = levelName ;
		// Application.LoadLevel finishes in a later frame, so these assignments are in place
		// before the loading scene starts.
		levelName = name;
	}
}
