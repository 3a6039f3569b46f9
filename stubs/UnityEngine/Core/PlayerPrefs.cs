// Stand-in for UnityEngine.PlayerPrefs: values in memory, loaded lazily from PlayerPrefs.json in
// Application.persistentDataPath (key -> {"t": "int"|"float"|"string", "v": value}) and written there by Save().
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, KeyValuePair<string, object>> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, KeyValuePair<string, object>> Values
        {
            get
            {
                if (s_Values != null)
                    return s_Values;
                s_Values = new Dictionary<string, KeyValuePair<string, object>>();
                if (File.Exists(FilePath))
                {
                    foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(FilePath)))
                    {
                        string t = (string)entry.Value["t"];
                        JToken v = entry.Value["v"];
                        object value = t == "int" ? (object)(int)v : t == "float" ? (object)(float)v : (string)v;
                        s_Values[entry.Key] = new KeyValuePair<string, object>(t, value);
                    }
                }
                return s_Values;
            }
        }

        private static T Get<T>(string key, string type, T defaultValue)
        {
            return Values.TryGetValue(key, out KeyValuePair<string, object> e) && e.Key == type ? (T)e.Value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, "int", defaultValue); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, "string", defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = new KeyValuePair<string, object>("int", value); }

        public static void SetString(string key, string value)
        {
            Values[key] = new KeyValuePair<string, object>("string", value ?? "");
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// Unity keeps PlayerPrefs in the platform's own store (the registry on Windows, a plist on
        /// macOS), not in this JSON file under persistentDataPath.
        /// </summary>
        public static void Save()
        {
            var root = new JObject();
            foreach (KeyValuePair<string, KeyValuePair<string, object>> entry in Values)
                root[entry.Key] = new JObject { ["t"] = entry.Value.Key, ["v"] = JToken.FromObject(entry.Value.Value) };
            File.WriteAllText(FilePath, root.ToString());
        }
    }
}
