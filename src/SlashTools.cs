/*
 * Provides static extension helpers for UI: sprite lookup by name through DataRead, alpha fades
 * that toggle an Image's GameObject, per-language font loading, letter spacing and Unix-time
 * conversion. cancelLocalization and cancelTutorial are shared flags written by MySettings.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Holoville.HOTween;
using System;

/// <summary>
/// UI工具
/// </summary>
public static class SlashTools
{
    public static bool cancelLocalization;
    public static bool cancelTutorial;

    public static void SetSprite(this Image image, string name)
    {
        // A failed lookup and a null sprite both just log, and the image keeps its previous
        // sprite.
        try
        {
            Sprite sprite = DataRead.getInstance().getImageSprite(name);

            if (sprite)
            {
                image.sprite = sprite;
            }else{
                Debug.Log("Sprite: " + name +" can't find");
            }
        }
        catch (Exception)
        {
            Debug.Log("Sprite: " + name + " can't find");
        }
    }

    public static string GetWWWContent(this WWW www)
    {
        return AES.HttpDecrypt(www.text);
    }

    public static IEnumerator BackGroundSwitch(this Image image, float op)
    {
        float time = 0.5f;
        // Fading out (op 0) takes 0.15 s; any other target alpha takes 0.5 s.
        if (op == 0)
        {
            time = 0.15f;
        }

        // The object is activated before the tween so a fade-in is visible; after a fade to 0 it
        // is deactivated once the wait ends.
        image.gameObject.SetActive(true);
        Color color = image.color;
        color.a = op;
        Holoville.HOTween.HOTween.To(image, time, "color", color);
        yield return new WaitForSeconds(time);

        if (op == 0)
        {
            image.gameObject.SetActive(false);
        }
    }

    public static void SwitchFont(this GameObject target)
    {
        Text[] texts = target.GetComponentsInChildren<Text>(true);

        if (texts.Length > 0)
        {
            foreach(Text text in texts)
            {
                // The path is Font/ plus the SystemLanguage name, for example Font/English; when
                // no such font exists the Text keeps its font.
                Font font = Resources.Load<Font>("Font/" + Application.systemLanguage.ToString());

                if (font)
                {
                    text.font = font;
                }
            }
        }
    }

    public static string AddSpace(this string target)
    {
        // Puts one space between characters, so "abc" becomes "a b c"; strings shorter than two
        // characters are returned unchanged.
        if (target.Length < 2)
        {
            return target;
        }

        char[] chars = target.ToCharArray();
        string str = string.Empty;

        for (int i = 0; i < chars.Length; i++)
        {
            if (i != chars.Length - 1)
            {
                str += chars[i] + " ";
            }else{
                str += chars[i];
            }
        }
        return str;
    }

    //服务器时间
    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The epoch value has Unspecified kind, which ToLocalTime treats as UTC before converting.
        return dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
    }

    public static long GetGMTInMS(DateTime dateTime)
    {
        // Gives whole seconds since the Unix epoch in UTC; the cast drops any fraction.
        return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}

public class TimeDate
{
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minute;
    public int second;
}
