using System.Collections.Generic;
using UnityEngine;

namespace CSV
{
    /// <summary>
    /// A row of a CSV table: id (field 0) and all its fields (data). The rows of a table live in
    /// the static dataMap by id. InitDataMap replaces them with the rows of a table text: the
    /// first line holds the column names and is skipped, empty lines are skipped, a row whose
    /// fields do not read is logged with the table name and left out.
    /// </summary>
    public class CSVData<T> where T : CSVData<T>, new()
    {
        public static Dictionary<uint, T> dataMap = new Dictionary<uint, T>();

        public uint id { get; protected set; }

        public string[] data { get; protected set; }

        public virtual void Init(string[] s)
        {
            data = s;
            id = CSVHelper.GetUInt32(s[0]);
        }

        public static void InitDataMap(string text, string sTableName)
        {
            if (text == null)
            {
                Debug.LogError("CSV " + sTableName + ": no text");
                return;
            }

            dataMap.Clear();
            string[] lines = text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                T row = new T();
                try
                {
                    row.Init(CSVHelper.SplitLine(line));
                }
                catch (System.Exception e)
                {
                    Debug.LogError("CSV " + sTableName + " line " + (i + 1) + ": " + e.Message);
                    continue;
                }
                dataMap[row.id] = row;
            }
        }
    }
}
