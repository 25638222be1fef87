/// <summary>
/// Project-relative paths under Assets/Unity, in the form Unity editor asset paths use, keeping the
/// folders' capitalisation unlike the lower-case bundle prefixes. Scene_TotalDynamic is the only
/// one naming a file, a CSV global dynamic index. The rest are folders ending in a slash for scene
/// and dynamic dependencies, scene configs, scenes and their backup copy, materials, prefabs, and
/// UI components, panels, configs and textures.
/// </summary>
public class Asset_URL
{
    /// <summary>
    /// 全局动态索引表
    /// </summary>
    public const string Scene_TotalDynamic = "Assets/Unity/Scenes/Config/TotalDynamic.csv";

    /// <summary>
    /// 场景依赖地址
    /// </summary>
    public const string Scene_SceneDependencies = "Assets/Unity/Scenes/Config/SceneDependencies/";

    /// <summary>
    /// 动态依赖地址
    /// </summary>
    public const string Scene_DynamicDependencies = "Assets/Unity/Scenes/Config/DynamicDependencies/";

    /// <summary>
    /// 场景Config地址
    /// </summary>
    public const string Scene_SceneConfig = "Assets/Unity/Scenes/Config/SceneConfig/";

    /// <summary>
    /// Scene地址
    /// </summary>
    public const string Scene_Scene = "Assets/Unity/Scenes/Scene/";

    /// <summary>
    /// Scene地址备份
    /// </summary>
    public const string Scene_SceneBak = "Assets/Unity/Scenes/Scene_bak/";

    /// <summary>
    /// 材质地址
    /// </summary>
    public const string Scene_Material = "Assets/Unity/Scenes/Materials/";

    /// <summary>
    /// 预设地址
    /// </summary>
    public const string Scene_Prefab = "Assets/Unity/Scenes/Prefab/";

    /// <summary>
    /// 组件资源地址
    /// </summary>
    public const string UI_Component = "Assets/Unity/UIResources/component/";

    /// <summary>
    /// 面板资源地址
    /// </summary>
    public const string UI_Panel = "Assets/Unity/UIResources/panel/";

    /// <summary>
    /// 配置文件资源地址
    /// </summary>
    public const string UI_Config = "Assets/Unity/UIResources/config/";

    /// <summary>
    /// 图片资源地址
    /// </summary>
    public const string UI_Texture = "Assets/Unity/UIResources/texture/";
}
