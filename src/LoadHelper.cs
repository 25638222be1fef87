/*
 * Loads the game's assets. A game path such as "resources/prefab/egg.x" or
 * "Assets/StreamingAssets/resources/uiresources/panel/Panel_Home.prefab" becomes the Resources
 * path after the first "resources/" without the extension ("prefab/egg"). Loaded assets are kept
 * per path until RemoveObject or RemoveDeterministic drops them; the callback gets the interim
 * value back with the asset (null, after an error log, when there is none). Loads complete at
 * once, inside LoadObject.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LoadHelper
{
    private const string RESOURCES = "resources/";

    private static Dictionary<string, Object> m_AssetDict = new Dictionary<string, Object>();

    /// <summary>
    /// bAsync and bCache are the device build's loading options; every load here is synchronous
    /// and cached until removed.
    /// </summary>
    public static void LoadObject(string interim, string path, ThreadPriority priority, System.Action<string, Object> callback, bool bAsync = false, bool bCache = true)
    {
        string resPath = GetResourcesPath(path);
        string key = resPath.ToLowerInvariant();

        Object asset;
        // A cached asset that has been destroyed since compares equal to null and is loaded again.
        if (!m_AssetDict.TryGetValue(key, out asset) || asset == null)
        {
            asset = Resources.Load(resPath);
            if (asset == null && !ReferenceEquals(asset, null))
            {
                // Resources still holds an asset that was destroyed: read it anew.
                Resources.UnloadAsset(asset);
                asset = Resources.Load(resPath);
            }
            if (asset == null)
            {
                Debug.LogError("LoadHelper: asset not found " + path);
                m_AssetDict.Remove(key);
            }
            else
            {
                m_AssetDict[key] = asset;
            }
        }

        if (callback != null)
        {
            callback(interim, asset);
        }
    }

    /// <summary>
    /// bUnloadAll also unloads the asset from Resources, so the next load reads it anew.
    /// </summary>
    public static void RemoveObject(string path, bool bUnloadAll)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        string key = GetResourcesPath(path).ToLowerInvariant();
        Object asset;
        if (m_AssetDict.TryGetValue(key, out asset))
        {
            m_AssetDict.Remove(key);
            if (bUnloadAll && !ReferenceEquals(asset, null))
            {
                Resources.UnloadAsset(asset);
            }
        }
    }

    public static void RemoveDeterministic(string path)
    {
        RemoveObject(path, false);
    }

    /// <summary>
    /// "Assets/StreamingAssets/resources/sound/05_die.x" gives "sound/05_die".
    /// </summary>
    public static string GetResourcesPath(string path)
    {
        string p = path.Replace('\\', '/');
        int start = p.ToLowerInvariant().IndexOf(RESOURCES);
        if (start >= 0)
        {
            p = p.Substring(start + RESOURCES.Length);
        }
        int dot = p.LastIndexOf('.');
        if (dot > p.LastIndexOf('/'))
        {
            p = p.Substring(0, dot);
        }
        return p;
    }
}
