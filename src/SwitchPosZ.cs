/*
 * Each frame sets z to 0.2 of y minus 10, so y 5 gives z -9; in the Level scene it also scales by
 * 1 plus 0.025 times |y|, so y 4 gives 1.1.
 */
using UnityEngine;

public class SwitchPosZ : MonoBehaviour {

	void Update () {
       
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y * 0.2f - 10f);
       
        if (Application.loadedLevelName == "Level"){
            transform.localScale = (1f + Mathf.Abs(transform.position.y) * 0.025f) * Vector3.one;
        }

	}
}
