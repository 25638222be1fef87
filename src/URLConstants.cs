/*
 * Asset paths built from data: the scene asset of a map row's path.
 */
public class URLConstants
{
    public static string GetScenePath(string sPath)
    {
        return StreamingAssets_scenes_URL.ScenePath + sPath + ".prefab";
    }
}
