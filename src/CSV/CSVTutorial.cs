/*
 * Holds one tutorial row: Init reads the type, index and dialog id, then parses column 4 into a
 * list of positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CSV
{
    public class CSVTutorial : CSVData<CSVTutorial>
    {
        public static readonly string fileName = "tutorial_";

        public eTutorialType eType { get; protected set; }

        public int iIndex { get; protected set; }

        public string iDialogID { get; protected set; }

        public List<Vector3> listPos { get; protected set; }

        public override void Init(string[] s)
        {
            base.Init(s);

            eType       = (eTutorialType)CSVHelper.GetInt32(data[1]);
            iIndex      = CSVHelper.GetInt32(data[2]);
            iDialogID   = CSVHelper.GetString(data[3]);
            listPos     = new List<Vector3>();
            // Positions are separated by ';' with '~' between components, so "1~2~0;3~4~0" gives
            // two positions; empty pieces, such as after a trailing ';', are skipped.
            string[] strs = data[4].Trim().Split(';');
            foreach (string p in strs)
            {
                if (!string.IsNullOrEmpty(p))
                {
                    Vector3 vPos = CSVHelper.TransToVector3(p, '~');
                    listPos.Add(vPos);
                }
            }
        }
    }
}
