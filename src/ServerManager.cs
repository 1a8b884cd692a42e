/*
 * Keeps its object alive across scene loads and exposes its BmobUnity component statically. On
 * Awake it also runs the time data's network check and stamps PlayerData.loginTime with the local
 * time.
 */
using UnityEngine;
using cn.bmob.api;
using System;

public class ServerManager : MonoBehaviour
{
    public static BmobUnity bmobUnity;
    public static bool canNotConnect = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        bmobUnity = GetComponent<BmobUnity>();
        DataRead.getInstance().getOtherDataManager().timeData.networkCheck();
        Login();
    }
    private float time;
    void Login()
    {
        PlayerData.loginTime = DateTime.Now;
    }
    void Update()
    {
    }
}
