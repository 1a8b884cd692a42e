using UnityEngine;

/// <summary>
/// Start has no body; logging in is done by HttpData.login.
/// </summary>
public class Login : MonoBehaviour {

    void Start()
    {
    }
}
