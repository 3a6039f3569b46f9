/*
 * The game's shown texts by code, in the chosen language. The strings of each language are data in
 * Resources/Localization/<Language>.json; a code missing there falls back to English, and a code
 * unknown in English too is shown as the code itself. The chosen language is kept in storage, and
 * choosing another one raises OnLanguageChange so that the labels re-read their texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public class LocalizationManager
	{
		public enum Language
		{
			English,
			Polish
		}

		private const string LanguageKey = "tbs.language";
		private const string FolderPath = "Localization/";

		public static event Action OnLanguageChange = delegate { };

		private static readonly Dictionary<Language, Dictionary<string, string>> _tables = new Dictionary<Language, Dictionary<string, string>>();

		public static Language CurrentLanguage
		{
			get
			{
				Language language;
				return Enum.TryParse(PersistentStorage.GetString(LanguageKey, Language.English.ToString()), out language)
					? language
					: Language.English;
			}

			set
			{
				if (value == CurrentLanguage)
				{
					return;
				}

				PersistentStorage.SetString(LanguageKey, value.ToString());
				OnLanguageChange();
			}
		}

		public static string GetLocalizedText(string code)
		{
			string text;
			if (Table(CurrentLanguage).TryGetValue(code, out text) || Table(Language.English).TryGetValue(code, out text))
			{
				return text;
			}
			return code;
		}

		private static Dictionary<string, string> Table(Language language)
		{
			Dictionary<string, string> table;
			if (!_tables.TryGetValue(language, out table))
			{
				table = new Dictionary<string, string>();
				var asset = Resources.Load<TextAsset>(FolderPath + language);
				if (asset != null)
				{
					foreach (var entry in JsonUtility.FromJson<StringTable>(asset.text).entries)
					{
						table[entry.code] = entry.text;
					}
				}
				_tables[language] = table;
			}
			return table;
		}

		[Serializable]
		private class StringTable
		{
			public List<Entry> entries = new List<Entry>();
		}

		[Serializable]
		private class Entry
		{
			public string code;
			public string text;
		}
	}
}
