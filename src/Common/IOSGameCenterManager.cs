/*
 * Game Center through Unity's Social API: signs the local user in, reports achievements and
 * scores, and opens the native windows. After a sign-in it syncs the stored achievements and
 * leaderboards through GameCenterManager.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Zalvevex.Common
{
	public class IOSGameCenterManager : MonoBehaviour, ISocialManager
	{
		private bool _initialized;

		public void Initialize()
		{
			if (_initialized)
				return;
			_initialized = true;
			Authenticate();
		}

		public void Authenticate()
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}

		private void ProcessAuthentication(bool success)
		{
			if (success)
			{
				SyncAchievements(Manager<GameCenterManager>.Instance);
				SyncLeaderBoards(Manager<GameCenterManager>.Instance);
			}
		}

		public bool IsUserAuthenticated()
		{
			return Social.localUser.authenticated;
		}

		public void CompleteAchievement(string achievementId)
		{
			Social.ReportProgress(achievementId, 100, success => { });
		}

		public void ShowAchievementsWindow()
		{
			if (IsUserAuthenticated())
				Social.ShowAchievementsUI();
			else
				Authenticate();
		}

		public void ShowLeaderboardWindow()
		{
			if (IsUserAuthenticated())
				Social.ShowLeaderboardUI();
			else
				Authenticate();
		}

		public void ReportScore(long score, string scoreId)
		{
			Social.ReportScore(score, scoreId, success => { });
		}

		public void GetAllAchievements(Action<IAchievement[]> callback)
		{
			Social.LoadAchievements(callback);
		}

		public void ResetAchievements()
		{
			GameCenterManager manager = Manager<GameCenterManager>.Instance;
			foreach (var achievement in manager.achievementConfig.achievements)
				Social.ReportProgress(manager.achievementConfig.GetPlatformDependentId(achievement.id), 0, success => { });
		}

		public void SyncAchievements(GameCenterManager gameCenterManager)
		{
			gameCenterManager.DefaultAchievementSync();
		}

		public void SyncLeaderBoards(GameCenterManager gameCenterManager)
		{
			gameCenterManager.DefaultLeaderboardsSync();
		}
	}
}
