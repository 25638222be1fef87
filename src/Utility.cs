/*
 * Helpers shared by the game: layers, screen shape, colours from hex, the English challenge
 * count, a character's floor height, the result wing of the end panels, share text and the
 * strings of the contact page URL.
 */
using System;
using UnityEngine;

public class Utility
{
    private const string WING_PATH = "resources/prefab/wing.x";
    private const string SHARE_URL = "https://webview.example/wv_html/{0}/games.html";
    private const string SHARE_HASHTAG = "#Funi";

    // Sets the layer of the object and of everything under it.
    public static void SetObjectAlllayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetObjectAlllayer(t.GetChild(i).gameObject, layer);
        }
    }

    // True on screens as narrow as 3:2 or narrower (4:3), whichever way the device is held.
    public static bool IsAsPect3_2()
    {
        float w = Mathf.Max(Screen.width, Screen.height);
        float h = Mathf.Min(Screen.width, Screen.height);
        return h > 0 && w / h <= 1.5f + 0.01f;
    }

    // The count as an English ordinal: 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st.
    public static string FormatChallenge(int count)
    {
        string suffix = "th";
        int mod100 = count % 100;
        if (mod100 < 11 || mod100 > 13)
        {
            switch (count % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return count + suffix;
    }

    // "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
    public static Color HexToColor(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        byte r = Convert.ToByte(hex.Substring(0, 2), 16);
        byte g = Convert.ToByte(hex.Substring(2, 2), 16);
        byte b = Convert.ToByte(hex.Substring(4, 2), 16);
        byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    // Puts a loaded character (enemy, goal) at its floor's height: floors 1-3 stand at heights 0-2,
    // as CFuni does.
    public static void StandOnFloor(CCharacter character)
    {
        int floor = character.floor;
        Vector3 p = character.Position;
        p.y = (floor >= 1 && floor <= 3) ? floor - 1 : 0;
        character.Position = p;
    }

    // Loads the wing shown on the result panels; the callback gets it once it exists.
    public static void CreateWing(Action<CGameObject> callback)
    {
        CGameObject wing = new CGameObject(WING_PATH);
        wing.CallBack = (go, args) =>
        {
            if (go != null && callback != null)
            {
                callback(wing);
            }
        };
        wing.LoadObject();
    }

    // The text, link and hashtag shared from the result panels: the stage and how far it went.
    public static void GetStringForShare(out string content, out string url, out string hashTag)
    {
        CStageManager stage = Singleton<CStageManager>.Instance;
        string stageName = stage.curStage != null ? stage.curStage.sName : string.Empty;
        int percent = (int)(stage.fPecent * 100);
        if (CWorld.eLanguage == eLanguageType.Japanese)
        {
            content = string.Format("{0}で{1}%まで進んだよ！", stageName, percent);
            url = string.Format(SHARE_URL, "jp");
        }
        else
        {
            content = string.Format("I made it {0}% through {1}!", percent, stageName);
            url = string.Format(SHARE_URL, "en");
        }
        hashTag = SHARE_HASHTAG;
    }

    // The device's system as the contact page expects it.
    public static string GetOSSystemAsStringForWebview()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.Android:
                return "Android";
            default:
                return Application.platform.ToString();
        }
    }

    // Percent-encodes the string's UTF-8 bytes for a URL query.
    public static string ToUTF8(string s)
    {
        return string.IsNullOrEmpty(s) ? string.Empty : Uri.EscapeDataString(s);
    }
}
