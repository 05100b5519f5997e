// Stands in for UnityEngine.PlayerPrefs: values kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
            return values;
        }

        /// <summary>
        /// Each set reads and rewrites the whole file at once, where Unity keeps values in memory
        /// and writes them to disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value.Replace("\n", "\\n"));
            System.IO.File.WriteAllLines(File, lines);
        }

        static string Get(string key) { return Load().TryGetValue(key, out string value) ? value : null; }

        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(Get(key), out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0f) { return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Get(key) != null; }
    }
}
