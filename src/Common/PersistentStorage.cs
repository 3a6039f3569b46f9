/*
 * Typed keys over PlayerPrefs: bools are kept as ints and longs as strings. Keys lists the keys
 * written here, each behind its type's letter (i or s), for the cloud copy; DeleteAll removes those
 * keys and their record, and leaves the other prefs alone. Save writes the prefs to disk, and Load
 * raises Loaded so that the managers re-read what they keep; Load(true) first replaces those keys
 * with the cloud copy (CloudSaveManager), when there is one.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public static class PersistentStorage
	{
		public static BetterEvent Loaded = new BetterEvent();

		private const string KEYS_KEY = "tbs.storage.keys";

		public static string[] Keys
		{
			get { return PlayerPrefs.GetString(KEYS_KEY).Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries); }
		}

		private static void Record(string typedKey)
		{
			string keys = PlayerPrefs.GetString(KEYS_KEY);
			if (!("\n" + keys).Contains("\n" + typedKey + "\n"))
				PlayerPrefs.SetString(KEYS_KEY, keys + typedKey + "\n");
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			Record("i" + key);
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			SetInt(key, value ? 1 : 0);
		}

		public static long GetLong(string key, long defaultValue = 0)
		{
			long value;
			return long.TryParse(PlayerPrefs.GetString(key, null), out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = null)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			Record("s" + key);
		}

		public static void DeleteAll()
		{
			foreach (string typedKey in Keys)
				PlayerPrefs.DeleteKey(typedKey.Substring(1));
			PlayerPrefs.DeleteKey(KEYS_KEY);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		public static void Load(bool fromCloud)
		{
			if (fromCloud)
				CloudSaveManager.ApplyCloudCopy();
			Loaded.Invoke();
		}
	}
}
