/*
 * Init requests two component prefabs and, for each, a config asset. When a prefab's load callback
 * fires, the prefab is stored under its component name. GetPrefabInstance then clones a stored
 * prefab and names the clone after its key. A name is only available once its callback has run.
 * ReleaseResources empties the dictionary, so further lookups fail until prefabs are loaded again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameDynamicElementManager : IDynamicElementManager
{
    private Dictionary<string, Object> dicPrefab = new Dictionary<string, Object>();
    public void Init()
    {
        LoadComponent(Component_Name.Home_Stage);
        LoadComponent(Component_Name.Home_Music);
    }

    public GameObject GetPrefabInstance(string name)
    {
        if (!dicPrefab.ContainsKey(name))
        {
            MyLog.LogError("ElementDynamicManager ElementDynamic not exist");
            // An unknown name logs an error and yields a fresh empty GameObject instead of null.
            return new GameObject();
        }
        
        var result = (GameObject)GameObject.Instantiate(dicPrefab[name]);
        result.name = name;

        return result;
    }

    public void ReleaseResources()
    {
        dicPrefab.Clear();
    }

    private void LoadComponent(string name)

    {
        string assetPath = UITool.GetComponentRelativePath(name);
        assetPath = assetPath.ToLower();

        LoadHelper.LoadObject(name, assetPath, ThreadPriority.Normal, LoadComponentComplete, false, false);
        // The config load passes no callback, so its result is never stored in dicPrefab.
        LoadHelper.LoadObject(string.Empty, UITool.GetConfigRelativePath(name), ThreadPriority.Normal, null, false, true);
    }

    private void LoadComponentComplete(string interim, Object asset)
    {

        if (dicPrefab.ContainsKey(interim))
        {
            // A second completion for the same name is logged and ignored, keeping the first
            // prefab.
            MyLog.LogError("ElementDynamicManager ElementDynamic name same error: " + interim);
            return;
        }

        dicPrefab.Add(interim, asset);
    }

}
