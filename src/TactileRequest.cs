using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One JSON POST to the game server, run as a coroutine (see FiberCtrl).
/// </summary>
public static class TactileRequest
{
    /// <summary>
    /// Posts jsonBody to url and hands the finished request to onDone, error or not. showLoading
    /// shows NetLoadingView's spinner while waiting; showNoNetDialog shows its no-network dialog
    /// when the request fails.
    /// </summary>
    public static IEnumerator Run(string url, string jsonBody, Action<WWW> onDone, bool showLoading, bool showNoNetDialog)
    {
        if (showLoading)
        {
            NetLoadingView.showNetLoading(true);
        }
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(jsonBody), headers);
        yield return www;

        if (www.error != null && showNoNetDialog)
        {
            NetLoadingView.showNetLoading(false, true);
        }
        else if (showLoading)
        {
            NetLoadingView.showNetLoading(false);
        }
        onDone(www);
    }
}
