/*
 * Asset paths of the UI (panels, their configs, atlases and dynamic components, in the folders of
 * StreamingAssets_scenes_URL.UIResources) and the Text of a UI element.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITool
{
    public static string GetPanelRelativePath(string name)
    {
        return StreamingAssets_scenes_URL.UIResources + "panel/" + name + ".prefab";
    }

    public static string GetConfigRelativePath(string name)
    {
        return StreamingAssets_scenes_URL.UIResources + "config/" + name + ".asset";
    }

    public static string GetTextureUIRelativePath(string atlasName)
    {
        return StreamingAssets_scenes_URL.UIResources + "texture/" + atlasName + ".png";
    }

    public static string GetComponentRelativePath(string name)
    {
        return StreamingAssets_scenes_URL.UIResources + "component/" + name + ".prefab";
    }

    /// <summary>
    /// The Text on the object or the first one below it (hidden ones included), e.g. a button's
    /// label.
    /// </summary>
    public static Text GetUIText(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        return obj.GetComponentInChildren<Text>(true);
    }
}
