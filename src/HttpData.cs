/*
 * Sends hand-built JSON to the report server through TactileRequest on FiberCtrl.Pool. It covers
 * login, saving player data, reading the power ranking, renaming, and a repeating rank submission.
 * Each request reads the uid from PlayerData.user, which login sets first and then replaces with
 * the server's value. String values go through JsonEscape before they are spliced into the JSON
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpData : MonoBehaviour {
    /// <summary>
    /// This is assigned only in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static   HttpData instance  ;
    private bool isReportRankPower ;
    private int lastReportRankPower;
    private int lastReportRankLevel;

	void Start () {
		instance = this ;
        lastReportRankPower = PlayerData.getLastReportRankPower();
        lastReportRankLevel = PlayerData.getLastReportRankLevel();

    }

    public void login (string uid, Action callback) {
        // The uid is set before the request is built because the JSON reads it from
        // PlayerData.user.
        PlayerData.user.uid = uid ;
        string param = ("{\"uid\": \"" + JsonEscape(PlayerData.user.uid) + "\" }");
        FiberCtrl.Pool.Run(TactileRequest.Run(MySettings.Report_Server_Url+ "/user/login.do", param, delegate (WWW www) {
            if (www.error == null)
            {
                string json = SlashTools.GetWWWContent(www);
                Hashtable table = MiniJSON.jsonDecode(json) as Hashtable;
                // The server returns metadata as a string. It loads the player data before the uid
                // and name are overwritten with the server's values and persisted.
                TactilePlayerData.initPlayerData((string)table["metadata"]);
                PlayerData.user.uid = (string)table["uid"];
                PlayerData.user.name = (string)table["n"];
                PlayerData.setPlayerUid(PlayerData.user.uid);
                PlayerData.setPlayerName(PlayerData.user.name);
                callback();
            }
        }, false, true), false);
    }

    public void saveData(string data) {
        // The +"" turns a null uid into an empty string. data is inserted without escaping, so it
        // must already be a valid JSON value.
        string param = ("{\"uid\": \"" + JsonEscape(PlayerData.user.uid+"") + "\", \"metadata\" : " + data + " }");
        FiberCtrl.Pool.Run(TactileRequest.Run(MySettings.Report_Server_Url + "/user/saveUserData.do", param, delegate (WWW www) {
            if (www.error != null)
            {
                // The request itself shows NetLoadingView's no-network dialog; closing it ends the
                // session (CloseAutoSave) and goes back to "Start".
                //SaveDataFail
            }
        }, false, true), false);
	}

    public void startReportRankPower() {
        // StartCoroutine runs reportRankPower up to its first yield before it returns, so the flag
        // is already true when this returns. A second call then starts no second loop.
        if (!isReportRankPower) {
            StartCoroutine(reportRankPower());
        }
    }

    public void loadPowerRank(Action<WWW> callback) {
        string param = ("{\"uid\": \"" + JsonEscape(PlayerData.user.uid) + "\"}");
        FiberCtrl.Pool.Run(TactileRequest.Run(MySettings.Report_Server_Url + "/rank/power/get.do", param, callback, true, true), false);
    }

    public void changeNewName(string name, Action<WWW> callback) {
        string param = ("{\"uid\": \"" +  JsonEscape(PlayerData.user.uid) + "\" , \"name\": \""+JsonEscape(name)+"\"}");
        FiberCtrl.Pool.Run(TactileRequest.Run(MySettings.Report_Server_Url + "/user/changeName.do", param, callback, true, true), false);
    }

    private static string JsonEscape(string s) {
        // Null becomes an empty string, which gives an empty JSON string value.
        if (s == null) return "";
        System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
        foreach (char c in s) {
            switch (c) {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    IEnumerator reportRankPower() {
        isReportRankPower = true;
        while (true)
        {
            // Power and level are read fresh on each pass. They are persisted before the request
            // is sent, so the stored last-reported values change even if the submission fails.
            lastReportRankPower = CombatPowerManager.GetCombatPower();
            lastReportRankLevel = TeamLevelManager.getTeamLevel();
            PlayerData.setLastReportRankLevel(lastReportRankLevel);
            PlayerData.setLastReportRankPower(lastReportRankPower);
            // Level and power are sent as quoted JSON strings, not numbers.
            string param = ("{\"uid\": \"" + JsonEscape(PlayerData.user.uid) + "\" , \"level\": \"" + lastReportRankLevel + "\" , \"power\": \"" + lastReportRankPower + "\"}");
            FiberCtrl.Pool.Run(TactileRequest.Run(MySettings.Report_Server_Url + "/rank/power/submit.do", param, delegate (WWW www) {
                if (www.error == null)
                {
                }
            },false,true), false);
            // The loop has no exit. It resubmits every 300 seconds until this component's
            // coroutines stop.
            yield return new WaitForSeconds(300f );
        }
    }
}
