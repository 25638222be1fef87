/*
 * Loads the data tables. The loader given by SetDataMapLoader names the tables of the start
 * (LoadFile) and of the game scene (LoadFileOfMap); LoadDataMap reads one table,
 * staticdata/<fileName>.csv, into its CSV class's dataMap.
 */
using CSV;
using UnityEngine;

public class DataMapManager : Singleton<DataMapManager>
{
    private CGameDataMapLoader m_DataMapLoader;

    public void SetDataMapLoader(CGameDataMapLoader loader)
    {
        m_DataMapLoader = loader;
    }

    public void LoadFile()
    {
        if (m_DataMapLoader == null)
        {
            Debug.LogError("DataMapManager: no data map loader");
            return;
        }
        m_DataMapLoader.LoadFile();
    }

    public void LoadFileOfMap()
    {
        if (m_DataMapLoader == null)
        {
            Debug.LogError("DataMapManager: no data map loader");
            return;
        }
        m_DataMapLoader.LoadFileOfMap();
    }

    public static void LoadDataMap<T>(string fileName) where T : CSVData<T>, new()
    {
        string path = StreamingAssets_scenes_URL.StaticDataPath + fileName + ".csv";
        LoadHelper.LoadObject(fileName, path, ThreadPriority.Normal, (interim, asset) =>
        {
            TextAsset textAsset = asset as TextAsset;
            if (textAsset != null)
            {
                CSVData<T>.InitDataMap(textAsset.text, interim);
            }
        });
        // The rows are kept in the dataMap; the text is not needed any more.
        LoadHelper.RemoveObject(path, true);
    }
}
