/*
 * Shares a text and link from the clear and game over panels. There is no share plug-in in this
 * build: ShareContent logs what it would share and reports the share done at once. Done (also
 * called by CShareActor) runs the caller's callback, if any, once.
 */
using System;
using UnityEngine;

public class CShareManager : Singleton<CShareManager>
{
    Action<bool> m_Callback;

    public void ShareContent(string content, string url, string hashTag, Action<bool> callback)
    {
        m_Callback = callback;
        Debug.Log("Share: " + content + " " + hashTag + " " + url);
        Done(true);
    }

    public void Done(bool success)
    {
        Debug.Log("Share done: " + success);
        Action<bool> callback = m_Callback;
        m_Callback = null;
        if (callback != null)
            callback(success);
    }
}
