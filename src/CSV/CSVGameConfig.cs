namespace CSV
{
    /// <summary>
    /// The game config table (row 1 is CGameConfig.GameConfig); the asset server can replace it.
    /// Its fields are kept in data.
    /// </summary>
    public class CSVGameConfig : CSVData<CSVGameConfig>
    {
        public static readonly string fileName = "gameconfig";
    }
}
