/*
 * Schedules a daily-reward reminder when the app goes to the background with the reward still
 * unclaimed, and clears pending notifications at startup and on resume.
 */
using UnityEngine;
using System;

public class Notification : MonoBehaviour
{
    private void Awake()
    {
        NotificationManager.CleanNotification();
    }


    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (!DailyRewardManager.HasDailyRewardFinidhed())
            {
                String text = "Get Your Daily Reward";
                // Any of the three Chinese language settings switches the reminder to Chinese
                // text.
                if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {        
                    text = "英雄！你今天好像还没签到哦";
                }
                NotificationManager.NotificationMessage(text, 12, true);
            }
        }
        else
        {
            NotificationManager.CleanNotification();
        }
    }
}
