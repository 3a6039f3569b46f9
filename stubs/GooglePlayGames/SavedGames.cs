// Stand-in for Google Play Games' saved games (the cloud copy of the player's progress): each named
// save is a string, kept in SavedGames.json beside PlayerPrefs in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames
{
    public static class SavedGames
    {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SavedGames.json"); } }

        private static Dictionary<string, string> ReadAll()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }

        // The save's data, or null when there is no save of that name.
        public static string Load(string name)
        {
            string data;
            return ReadAll().TryGetValue(name, out data) ? data : null;
        }

        public static void Save(string name, string data)
        {
            Dictionary<string, string> saves = ReadAll();
            saves[name] = data;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(saves));
        }
    }
}
