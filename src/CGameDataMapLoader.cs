/*
 * The game's tables: the start loads the map, stages, characters and the game config; the game
 * scene needs the characters and stages, which it loads only if they are not there yet (a
 * reload would undo what the asset server sent).
 */
using CSV;

public class CGameDataMapLoader
{
    public void LoadFile()
    {
        DataMapManager.LoadDataMap<CSVMap>(CSVMap.fileName);
        DataMapManager.LoadDataMap<CSVStages>(CSVStages.fileName);
        DataMapManager.LoadDataMap<CSVCharacter>(CSVCharacter.fileName);
        DataMapManager.LoadDataMap<CSVGameConfig>(CSVGameConfig.fileName);
    }

    public void LoadFileOfMap()
    {
        if (CSVData<CSVStages>.dataMap.Count == 0)
        {
            DataMapManager.LoadDataMap<CSVStages>(CSVStages.fileName);
        }
        if (CSVData<CSVCharacter>.dataMap.Count == 0)
        {
            DataMapManager.LoadDataMap<CSVCharacter>(CSVCharacter.fileName);
        }
    }
}
