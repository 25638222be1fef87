// Stand-in for UnityEngine.PlayerPrefs (Unity is not on this machine): a key/value store kept in
// Host.PersistentDataPath/PlayerPrefs.txt, one `key=value` a line (backslash, newline and '=' in keys
// escaped), read on first use and written on every Set and on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static string FilePath { get { return Path.Combine(Host.PersistentDataPath ?? ".", "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                // Reloaded when the data folder changes (a test may point the host elsewhere).
                if (s_Values == null || s_File != FilePath)
                {
                    s_File = FilePath;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(s_File))
                    {
                        foreach (string line in File.ReadAllLines(s_File))
                        {
                            int i = FindSeparator(line);
                            if (i > 0)
                                s_Values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                        }
                    }
                }
                return s_Values;
            }
        }

        static int FindSeparator(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '=') return i;
            }
            return -1;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\=");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every Set writes the whole file to disk at once; Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        static string Get(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : null;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            // Values are kept as untyped text, so a number stored with SetString is read back by
            // GetInt here; Unity keeps each value's type and returns the default instead.
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
                sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_File));
            Directory.CreateDirectory(dir);
            File.WriteAllText(s_File, sb.ToString());
        }
    }
}
