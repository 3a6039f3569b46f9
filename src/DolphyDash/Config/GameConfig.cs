/*
 * The whole game config: gameplay variants (chosen by index), boosters, packs, skins, quests,
 * wheel of fortune and levels. Load builds it from the JSON file Resources/Config/GameConfig,
 * one ScriptableObject per section filled with JsonUtility.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Zalvevex.DolphyDash.Config
{
	[Serializable, CreateAssetMenu]
	public class GameConfig : ScriptableObject
	{
		public const string ResourcePath = "Config/GameConfig";

		public GameplayConfig[] GameplayConfigs;
		public BoostersConfig BoostersConfig;
		public FishCoinsPacksConfig FishcoinsPacksConfig;
		public FishGemsInappConfig FishGemsInappConfig;
		public SkinsConfig SkinsConfig;
		public QuestsConfig QuestsConfig;
		public WheelOfFortuneConfig WheelOfFortuneConfig;
		public LevelConfig LevelConfig;

		/// <summary>
		/// Reads the config file; its top-level keys are the field names above, each holding that
		/// section's serialized fields (GameplayConfigs: an array of them).
		/// </summary>
		public static GameConfig Load()
		{
			var sections = JObject.Parse(Resources.Load<TextAsset>(ResourcePath).text);
			var config = CreateInstance<GameConfig>();

			var gameplay = (JArray)sections["GameplayConfigs"];
			config.GameplayConfigs = new GameplayConfig[gameplay.Count];
			for (int i = 0; i < gameplay.Count; i++)
			{
				config.GameplayConfigs[i] = Section<GameplayConfig>(gameplay[i]);
			}

			config.BoostersConfig = Section<BoostersConfig>(sections["BoostersConfig"]);
			config.FishcoinsPacksConfig = Section<FishCoinsPacksConfig>(sections["FishcoinsPacksConfig"]);
			config.FishGemsInappConfig = Section<FishGemsInappConfig>(sections["FishGemsInappConfig"]);
			config.SkinsConfig = Section<SkinsConfig>(sections["SkinsConfig"]);
			config.QuestsConfig = Section<QuestsConfig>(sections["QuestsConfig"]);
			config.WheelOfFortuneConfig = Section<WheelOfFortuneConfig>(sections["WheelOfFortuneConfig"]);
			config.LevelConfig = Section<LevelConfig>(sections["LevelConfig"]);
			return config;
		}

		private static T Section<T>(JToken data) where T : ScriptableObject
		{
			var section = CreateInstance<T>();
			JsonUtility.FromJsonOverwrite(data.ToString(), section);
			return section;
		}
	}
}
