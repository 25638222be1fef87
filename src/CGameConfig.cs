/*
 * Exposes the row with key 1 of the loaded CSVGameConfig data map.
 */
using CSV;

public class CGameConfig
{
    public static CSVGameConfig GameConfig { get { return CSVData<CSVGameConfig>.dataMap[1]; } }

}
