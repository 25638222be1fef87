using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CSV
{
    /// <summary>
    /// Reads the fields of the CSV tables. Numbers use the invariant culture; an empty or
    /// unreadable number reads 0.
    /// </summary>
    public class CSVHelper
    {
        public static uint GetUInt32(string s)
        {
            uint value;
            uint.TryParse(GetString(s), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static int GetInt32(string s)
        {
            int value;
            int.TryParse(GetString(s), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static float GetFloat(string s)
        {
            float value;
            float.TryParse(GetString(s), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static string GetString(string s)
        {
            return s == null ? string.Empty : s.Trim();
        }

        /// <summary>
        /// "1.5~2~0" with '~' gives (1.5, 2, 0); missing parts are 0.
        /// </summary>
        public static Vector3 TransToVector3(string s, char sep)
        {
            float[] v = new float[3];
            string[] parts = GetString(s).Split(sep);
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                v[i] = GetFloat(parts[i]);
            }
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>
        /// "9~2" with '~' gives [9, 2]; an empty string gives an empty list.
        /// </summary>
        public static List<int> TransStrToIntList(string s, char sep)
        {
            List<int> list = new List<int>();
            string[] parts = GetString(s).Split(sep);
            for (int i = 0; i < parts.Length; i++)
            {
                if (!string.IsNullOrEmpty(parts[i].Trim()))
                {
                    list.Add(GetInt32(parts[i]));
                }
            }
            return list;
        }

        /// <summary>
        /// The fields of one line: split at commas outside double quotes; the quotes are removed
        /// and "" inside quotes is one quote.
        /// </summary>
        public static string[] SplitLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool bQuoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    if (bQuoted && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        bQuoted = !bQuoted;
                    }
                }
                else if (c == ',' && !bQuoted)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
