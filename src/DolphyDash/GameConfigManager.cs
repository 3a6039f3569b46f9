/*
 * Holds the serialized game config and exposes its sections, with GameplayConfig chosen by an
 * index that starts at 0. Initialize writes two player preference strings, registers this type's
 * static command handlers and prepares skin and booster resources before calling the base hook.
 */
using UnityEngine;
using Zalvevex.Common;
using Opencoding.CommandHandlerSystem;

namespace Zalvevex.DolphyDash
{
	public class GameConfigManager : Manager<GameConfigManager>
	{
		[SerializeField]
		protected Config.GameConfig _gameConfig;
		private int _currentConfig = 0;

		protected override void Initialize()
		{
			PlayerPrefs.SetString("GAMETYPE", "AD");
			PlayerPrefs.SetString("PHONE", "XIAOMI");
			Opencoding.CommandHandlerSystem.CommandHandlers.RegisterCommandHandlers(typeof(GameConfigManager));
			SkinsConfig.InitResources();
			BoostersConfig.InitResources();

			base.Initialize();
		}

		[CommandHandler]
		public static void SetObstacleConfig(int num)
		{
			// An index equal to or above the number of gameplay configs is rejected with an error
			// naming the largest allowed value, for example 2 for three configs. Either way
			// ObjectManager restarts, so spawning uses the current config.
			if(num < Manager<GameConfigManager>.Instance._gameConfig.GameplayConfigs.Length)
				GameConfigManager.Instance._currentConfig = num;
			else
				Debug.LogError("MAX VALUE IS " + (Manager<GameConfigManager>.Instance._gameConfig.GameplayConfigs.Length-1));
			ObjectManager.Instance.Restart();
		}

        public Config.GameplayConfig GameplayConfig { get{ return _gameConfig.GameplayConfigs[_currentConfig]; } }
        public Config.BoostersConfig BoostersConfig { get{ return _gameConfig.BoostersConfig; } }
        public FishCoinsPacksConfig FishcoinsInappConfig { get{ return _gameConfig.FishcoinsPacksConfig; } }
        public FishGemsInappConfig FishGemsInappConfig { get{ return _gameConfig.FishGemsInappConfig; } }
        public Config.SkinsConfig SkinsConfig { get{ return _gameConfig.SkinsConfig; } }
		public QuestsConfig QuestsConfig { get { return _gameConfig.QuestsConfig; } }
		public WheelOfFortuneConfig WheelOfFortuneConfig { get { return _gameConfig.WheelOfFortuneConfig; } }
		public LevelConfig LevelConfig { get { return _gameConfig.LevelConfig; } }
	}
}
