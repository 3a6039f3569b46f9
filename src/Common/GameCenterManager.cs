using System;
using UnityEngine;
using Opencoding.CommandHandlerSystem;


#if UNITY_IOS && !UNITY_EDITOR
using UnityEngine.SocialPlatforms;
#endif

namespace Zalvevex.Common
{
	public class GameCenterManager : Manager<GameCenterManager>
	{
		public AchievementConfig achievementConfig;
		public LeaderboardConfig leaderboardConfig;

		public IOSGameCenterManager iOSGameCenterManager;
		public LoggerGameCenterManager loggerGameCenterManager;
		public AndroidGameCenterManager androidGameCenterManager;

		protected const string ACHIEVEMENT_STORE_KEY = "tbs.ach.";
		protected const string LEADERBOARD_STORE_KEY = "tbs.leaderboard.";

		protected override void Initialize()
		{
			base.Initialize();
			achievementConfig.Init();
			leaderboardConfig.Init();
			Authenticate();
		}

		public void CompleteAchievement(String achievementId)
		{
		}

		public void Authenticate()
		{



		}

		public bool IsUserAuthenticated()
		{

			return true;
		}

		public void ShowAchievementsWindow()
		{
		}

		public void ShowLeaderboardWindow()
		{
		}

		public void ResetAchievements()
		{
		}

		public void ReportScore(long score, string scoreId)
		{
		}

		public void SyncAchievements()
		{
		}

		public void SyncLeaderBoards()
		{
		}

		public void DefaultAchievementSync()
		{
		}

		public void DefaultLeaderboardsSync()
		{
			foreach (LeaderboardConfig.Definition paramSet in leaderboardConfig.leaderboards)
			{
				ReportScore(PersistentStorage.GetLong(LEADERBOARD_STORE_KEY + paramSet.id), paramSet.id);
			}
		}
	}
}
