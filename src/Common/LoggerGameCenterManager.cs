/*
 * A social service that only logs: each call writes one line and does nothing else; the user
 * counts as signed in and no achievements are loaded. Useful where no platform service exists.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Zalvevex.Common
{
	public class LoggerGameCenterManager : MonoBehaviour, ISocialManager
	{
		public void Initialize()
		{
			Log("Initialize");
		}

		public void Authenticate()
		{
			Log("Authenticate");
		}

		public bool IsUserAuthenticated()
		{
			Log("IsUserAuthenticated");
			return true;
		}

		public void CompleteAchievement(string achievementId)
		{
			Log("CompleteAchievement " + achievementId);
		}

		public void ShowAchievementsWindow()
		{
			Log("ShowAchievementsWindow");
		}

		public void ShowLeaderboardWindow()
		{
			Log("ShowLeaderboardWindow");
		}

		public void ReportScore(long score, string scoreId)
		{
			Log("ReportScore " + score + " " + scoreId);
		}

		public void GetAllAchievements(Action<IAchievement[]> callback)
		{
			Log("GetAllAchievements");
			callback(new IAchievement[0]);
		}

		public void ResetAchievements()
		{
			Log("ResetAchievements");
		}

		public void SyncAchievements(GameCenterManager gameCenterManager)
		{
			Log("SyncAchievements");
		}

		public void SyncLeaderBoards(GameCenterManager gameCenterManager)
		{
			Log("SyncLeaderBoards");
		}

		private static void Log(string call)
		{
			Debug.Log("[GameCenter] " + call);
		}
	}
}
