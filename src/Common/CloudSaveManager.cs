/*
 * Keeps the player's progress in the cloud (Play Games saved games). The progress is every key that
 * PersistentStorage has written, with its value. SyncThisDevice sends that copy to the cloud;
 * ApplyCloudCopy (PersistentStorage.Load(true)) replaces those keys with the cloud copy, when there is one.
 * SetSyncCompleted marks this device as synced once the player has chosen which progress to keep;
 * as every cloud copy is sent after that choice, the mark survives a cloud load.
 */
using System.Collections.Generic;
using GooglePlayGames;
using Newtonsoft.Json.Linq;

namespace Zalvevex.Common
{
	public static class CloudSaveManager
	{
		private const string SAVE_NAME = "progress";
		private const string SYNCED_KEY = "tbs.cloud.deviceSynced";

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
			JObject copy = new JObject();
			foreach (string key in PersistentStorage.Keys)
				copy[key] = key[0] == 'i' ? (JToken)PersistentStorage.GetInt(key.Substring(1)) : PersistentStorage.GetString(key.Substring(1));
			SavedGames.Save(SAVE_NAME, copy.ToString());
		}

		public static void ApplyCloudCopy()
		{
			string data = SavedGames.Load(SAVE_NAME);
			if (string.IsNullOrEmpty(data))
				return;

			PersistentStorage.DeleteAll();
			foreach (KeyValuePair<string, JToken> entry in JObject.Parse(data))
			{
				if (entry.Key[0] == 'i')
					PersistentStorage.SetInt(entry.Key.Substring(1), (int)entry.Value);
				else
					PersistentStorage.SetString(entry.Key.Substring(1), (string)entry.Value);
			}
		}
	}
}
