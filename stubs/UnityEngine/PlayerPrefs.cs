// Stand-in for UnityEngine.PlayerPrefs (Unity 4): int and string values kept in Application.persistentDataPath/PlayerPrefs.txt, loaded on first use and written on Save() (and Application.Quit()).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        /// <summary>
        /// Unity's Save flushes to its platform store, such as the registry on Windows or a plist
        /// on macOS. This stub rewrites the whole text file, and does nothing when no value was
        /// read or set since the last DropCache.
        /// </summary>
        public static void Save()
        {
            if (values == null)
            {
                return;
            }
            var text = new StringBuilder();
            foreach (var pair in values)
            {
                string kind;
                string value;
                if (pair.Value is int)
                {
                    kind = "int";
                    value = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    kind = "string";
                    value = (string)pair.Value;
                }
                text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        /// <summary>Forgets the values in memory (unsaved ones are lost); the next call reads the file again.</summary>
        internal static void DropCache()
        {
            values = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = Load();
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            var path = FilePath;
            if (!File.Exists(path))
            {
                return loaded;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                var key = Unescape(parts[1]);
                var value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int":
                        int i;
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        {
                            loaded[key] = i;
                        }
                        break;
                    default:
                        loaded[key] = value;
                        break;
                }
            }
            return loaded;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var result = new StringBuilder();
            for (var i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 't': result.Append('\t'); break;
                        case 'n': result.Append('\n'); break;
                        case 'r': result.Append('\r'); break;
                        default: result.Append(s[i]); break;
                    }
                }
                else
                {
                    result.Append(s[i]);
                }
            }
            return result.ToString();
        }
    }
}
