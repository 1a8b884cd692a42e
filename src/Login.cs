using UnityEngine;

/// <summary>
/// The start scene's login: HttpData.login with the saved uid, then the home scene.
/// </summary>
public class Login : MonoBehaviour {

    void Start()
    {
        // "-1" is no saved uid yet: the server gives a new one.
        string uid = PlayerData.getPlayerUid();
        HttpData.instance.login(uid == "-1" ? "" : uid, () => LoadingManager.LoadingLevel("Home"));
    }
}
