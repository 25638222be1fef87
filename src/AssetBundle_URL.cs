/// <summary>
/// Relative folder prefixes for asset bundle content: scene textures, shaders, materials, FBX
/// models and scenes, text game data, UI resources, prefabs, textures and sound. Each is lower case
/// and ends with a slash, so a file name can be appended directly.
/// </summary>
public class AssetBundle_URL
{
#region Const String
    public const string Scene_Texture = "assetbundles/assets/unity/scenes/texture/";

    public const string Scene_Shader = "assetbundles/assets/unity/scenes/shader/";

    public const string Scene_Materials = "assetbundles/assets/unity/scenes/fbx/materials/";

    public const string Scene_FBX = "assetbundles/assets/unity/scenes/fbx/";

    public const string Scene_Scenes = "assetbundles/assets/unity/scenes/";

    public const string StaticData_TXT = "assetbundles/assets/unity/gamedata/txt/";

    public const string UI_UIResources = "assetbundles/assets/unity/uiresources/";

    public const string Prefab = "assetbundles/assets/unity/prefab/";

    public const string Texture = "assetbundles/assets/unity/textures/";

    public const string Sound = "assetbundles/assets/unity/sound/";

#endregion
}
