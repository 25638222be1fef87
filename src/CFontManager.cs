/*
 * Loads each listed font from Resources under "DynamicFont/" in Init and serves it by name through
 * GetFont. Init must run first. A missing name is logged and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFontManager : Singleton<CFontManager> {

    private string[] m_DynamicFonts = new string[] { "uzura", "MAXWELL BOLD" };
    private Dictionary<string, Font> m_FontDict;
         
    public static string FONT_UZURA = "uzura";
    public static string FONT_MAXWELL = "MAXWELL BOLD";

    public void Init()
    {
        m_FontDict = new Dictionary<string, Font>();

        foreach (var dynamicFont in m_DynamicFonts)
        {
            Font font = Resources.Load("DynamicFont/" + dynamicFont) as Font;
            // Keyed by the font's first reported name, not by its file name.
            m_FontDict[font.fontNames[0]] = font;
        }
    }

    public Font GetFont(string s)
    {
        Font font = null;
        if (!m_FontDict.TryGetValue(s, out font))
        {
            Debug.Log("Not found font " + s);
        }
        return font;
    }

}
