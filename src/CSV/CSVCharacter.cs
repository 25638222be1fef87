namespace CSV
{
    /// <summary>
    /// A character kind (funi, switch, spring, enemy, goal): its prefab under prefab/character/,
    /// the floor it stands on unless the stage says otherwise, and its type.
    /// </summary>
    public class CSVCharacter : CSVData<CSVCharacter>
    {
        public static readonly string fileName = "character";

        public string sPrefab { get; protected set; }

        public int iFloor { get; protected set; }

        public eCharacterType eType { get; protected set; }

        public override void Init(string[] s)
        {
            base.Init(s);

            sPrefab     = CSVHelper.GetString(data[1]);
            iFloor      = CSVHelper.GetInt32(data[2]);
            eType       = (eCharacterType)CSVHelper.GetInt32(data[3]);
        }
    }
}
