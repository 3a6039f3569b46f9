/*
 * Keeps the player's progress in the cloud (Play Games saved games). The progress is the whole of
 * PlayerPrefs, as its saved file holds it. SyncThisDevice saves the prefs and sends that copy to
 * the cloud; ApplyCloudCopy (PersistentStorage.Load(true)) replaces the prefs with the cloud copy,
 * when there is one. SetSyncCompleted marks this device as synced once the player has chosen which
 * progress to keep; as every cloud copy is sent after that choice, the mark survives a cloud load.
 */
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Zalvevex.Common
{
	public static class CloudSaveManager
	{
		private const string SAVE_NAME = "progress";
		private const string SYNCED_KEY = "tbs.cloud.deviceSynced";
		private const string PREFS_FILE = "PlayerPrefs.json";

		public static bool IsDeviceSynced
		{
			get { return PersistentStorage.GetBool(SYNCED_KEY); }
		}

		public static void SetSyncCompleted()
		{
			PersistentStorage.SetBool(SYNCED_KEY, true);
		}

		public static void SyncThisDevice()
		{
			PlayerPrefs.Save();
			SavedGames.Save(SAVE_NAME, File.ReadAllText(Path.Combine(Application.persistentDataPath, PREFS_FILE)));
		}

		public static void ApplyCloudCopy()
		{
			string data = SavedGames.Load(SAVE_NAME);
			if (string.IsNullOrEmpty(data))
				return;

			PlayerPrefs.DeleteAll();
			foreach (KeyValuePair<string, JToken> entry in JObject.Parse(data))
			{
				string type = (string)entry.Value["t"];
				JToken value = entry.Value["v"];
				if (type == "int")
					PlayerPrefs.SetInt(entry.Key, (int)value);
				else if (type == "float")
					PlayerPrefs.SetFloat(entry.Key, (float)value);
				else
					PlayerPrefs.SetString(entry.Key, (string)value);
			}
		}
	}
}
