/*
 * Once in Awake, activates only the tip group whose object name equals the loaded scene's name and
 * deactivates every other group.
 */
using UnityEngine;

public class TipSwitch : MonoBehaviour
{

    public GameObject[] TipGroups;

    void Awake()
    {
        foreach (GameObject tipGroup in TipGroups)
        {

            string sceneName = Application.loadedLevelName;
            if (tipGroup.name == sceneName)
            {
                tipGroup.SetActive(true);
            }
            else
            {
                tipGroup.SetActive(false);
            }
        }
    }
}
