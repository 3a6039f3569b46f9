/*
 * What a platform's social service (Play Games, Game Center, or a logger) offers the game:
 * sign-in, achievements, leaderboards and their windows, and syncing the stored progress.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace Zalvevex.Common
{
	public interface ISocialManager
	{
		void Initialize();
		void Authenticate();
		bool IsUserAuthenticated();
		void CompleteAchievement(string achievementId);
		void ShowAchievementsWindow();
		void ShowLeaderboardWindow();
		void ReportScore(long score, string scoreId);
		void GetAllAchievements(Action<IAchievement[]> callback);
		void ResetAchievements();
		void SyncAchievements(GameCenterManager gameCenterManager);
		void SyncLeaderBoards(GameCenterManager gameCenterManager);
	}
}
