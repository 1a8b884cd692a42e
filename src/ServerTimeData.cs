using System;
using UnityEngine;

/// <summary>
/// The server's time in Unix seconds. It is asked for once from the Bmob service
/// (ServerManager.bmobUnity) and then advanced with the local real-time clock.
/// </summary>
public class ServerTimeData
{
    private bool _isGetSeverTime;
    private int _serverTimeStamp;
    private float _getTime;

    public ServerTimeData()
    {
    }

    public bool isGetSeverTime
    {
        get
        {
            return _isGetSeverTime;
        }
    }

    /// <summary>
    /// Only meaningful once isGetSeverTime is true.
    /// </summary>
    public int getTimeStamp()
    {
        return _serverTimeStamp + (int)(Time.realtimeSinceStartup - _getTime);
    }

    /// <summary>
    /// True when the server time is known, asking the server for it first if it is not yet.
    /// </summary>
    public bool isCheckCanGetSeverTime()
    {
        networkCheck();
        return _isGetSeverTime;
    }

    /// <summary>
    /// Calls onOk right away when the time is known or can be had now, else onFail.
    /// </summary>
    public void networkCheck(Action onOk = null, Action onFail = null)
    {
        if (!_isGetSeverTime && ServerManager.bmobUnity != null)
        {
            _serverTimeStamp = ServerManager.bmobUnity.GetServerTimestamp();
            _getTime = Time.realtimeSinceStartup;
            _isGetSeverTime = true;
        }
        if (_isGetSeverTime)
        {
            if (onOk != null)
            {
                onOk();
            }
        }
        else if (onFail != null)
        {
            onFail();
        }
    }
}
