/// <summary>
/// Folder paths under Assets/StreamingAssets/resources, whose contents Unity copies into builds
/// unchanged, for scenes, static data, UI resources, prefabs, textures and sound. Each ends with a
/// slash, ready for a file name to be appended.
/// </summary>
public class StreamingAssets_scenes_URL
{
    /// <summary>
    /// 场景路径
    /// </summary>
    public const string ScenePath = "Assets/StreamingAssets/resources/scenes/";

    /// <summary>
    /// 静态数据路径
    /// </summary>
    public const string StaticDataPath = "Assets/StreamingAssets/resources/staticdata/";

    /// <summary>
    /// UI资源路径
    /// </summary>
    public const string UIResources = "Assets/StreamingAssets/resources/uiresources/";

    /// <summary>
    /// 预设路径
    /// </summary>
    public const string Prefab = "Assets/StreamingAssets/resources/prefab/";

    /// <summary>
    /// 图片路径
    /// </summary>
    public const string Textures = "Assets/StreamingAssets/resources/textures/";

    /// <summary>
    /// 声音路径
    /// </summary>
    public const string Sound = "Assets/StreamingAssets/resources/sound/";
}
