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

		/// <summary>
		/// The platform's own service: Game Center on iOS, Play Games on Android, the logger
		/// elsewhere.
		/// </summary>
		protected ISocialManager SocialManager
		{
			get
			{
#if UNITY_IOS
				return iOSGameCenterManager;
#elif UNITY_ANDROID
				return androidGameCenterManager;
#else
				return loggerGameCenterManager;
#endif
			}
		}

		/// <summary>
		/// The achievement is kept in storage first, so DefaultAchievementSync reports it again
		/// after a later sign-in if the platform missed it.
		/// </summary>
		public void CompleteAchievement(String achievementId)
		{
			PersistentStorage.SetBool(ACHIEVEMENT_STORE_KEY + achievementId, true);
			SocialManager.CompleteAchievement(achievementConfig.GetPlatformDependentId(achievementId));
		}

		public void Authenticate()
		{
			// The platform manager's Initialize activates the platform once and signs in; it
			// syncs the stored progress when the sign-in succeeds. Later calls sign in again only
			// when the user is signed out.
			SocialManager.Initialize();
			if (!SocialManager.IsUserAuthenticated())
			{
				SocialManager.Authenticate();
			}
		}

		public bool IsUserAuthenticated()
		{
			return SocialManager.IsUserAuthenticated();
		}

		public void ShowAchievementsWindow()
		{
			SocialManager.ShowAchievementsWindow();
		}

		public void ShowLeaderboardWindow()
		{
			SocialManager.ShowLeaderboardWindow();
		}

		public void ResetAchievements()
		{
		}

		/// <summary>
		/// The best score of each leaderboard is kept in storage, so DefaultLeaderboardsSync
		/// reports it again after a later sign-in.
		/// </summary>
		public void ReportScore(long score, string scoreId)
		{
			if (score > PersistentStorage.GetLong(LEADERBOARD_STORE_KEY + scoreId))
			{
				PersistentStorage.SetString(LEADERBOARD_STORE_KEY + scoreId, score.ToString());
			}
			SocialManager.ReportScore(score, leaderboardConfig.GetPlatformDependentId(scoreId));
		}

		public void SyncAchievements()
		{
			SocialManager.SyncAchievements(this);
		}

		public void SyncLeaderBoards()
		{
			SocialManager.SyncLeaderBoards(this);
		}

		public void DefaultAchievementSync()
		{
			foreach (AchievementConfig.Definition paramSet in achievementConfig.achievements)
			{
				if (PersistentStorage.GetBool(ACHIEVEMENT_STORE_KEY + paramSet.id))
				{
					CompleteAchievement(paramSet.id);
				}
			}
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
