/*
 * Opens the settings' web pages (terms, company, contact, privacy, apps) outside the game.
 */
using UnityEngine;

public class CWebviewManager : Singleton<CWebviewManager>
{
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
