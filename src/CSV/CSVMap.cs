/*
 * Holds one row of the map table, converting columns 1 to 8 into typed map fields.
 */
using UnityEngine;

namespace CSV
{
    public class CSVMap : CSVData<CSVMap>
    {
        public static readonly string fileName = "map";

        public uint iMapInfo { get; protected set; }

        public string sMapName { get; protected set; }

        public eSceneType eType { get; protected set; }

        public int iLevel { get; protected set; }

        public uint iNextMapID { get; protected set; }

        public string sPath { get; protected set; }

        public uint iMusicTypeID { get; protected set; }

        public string sIconPath { get; protected set; }

        public override void Init(string[] s)
        {
            // Runs first so data is populated before the columns below are read.
            base.Init(s);

            iMapInfo        = CSVHelper.GetUInt32(data[1]);
            sMapName        = CSVHelper.GetString(data[2]);
            // Column 3 holds the scene type as its integer enum value.
            eType           = (eSceneType)CSVHelper.GetInt32(data[3]);
            iLevel          = CSVHelper.GetInt32(data[4]);
            iNextMapID      = CSVHelper.GetUInt32(data[5]);
            sPath           = CSVHelper.GetString(data[6]);
            iMusicTypeID    = CSVHelper.GetUInt32(data[7]);
            sIconPath       = CSVHelper.GetString(data[8]);
        }
    }
}
