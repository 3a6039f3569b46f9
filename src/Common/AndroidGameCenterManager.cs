using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Zalvevex.Common;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Zalvevex.Common
{
    public class AndroidGameCenterManager : MonoBehaviour, ISocialManager
    {
        private bool initialized = false;

        public static event Action OnAuthenticated = delegate { };
        public static event Action OnAuthFailed = delegate { };

        public void CompleteAchievement(string achievementId)
        {
            Social.ReportProgress(achievementId, 100, success => { });
        }
        public void Authenticate()
        {
            PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication, false);
        }
        private void ProcessAuthentication(bool success)
        {
            if (success)
            {
                this.SyncAchievements(Manager<GameCenterManager>.Instance);
                this.SyncLeaderBoards(Manager<GameCenterManager>.Instance);
                OnAuthenticated.Invoke();
            }
            else
            {
                OnAuthFailed.Invoke();
            }
        }
        public bool IsUserAuthenticated()
        {
            if (Social.localUser.authenticated)
            {
                return true;
            }
            return false;
        }
        public void ShowAchievementsWindow()
        {
            if (!IsUserAuthenticated())
            {
                Authenticate();
            }
            if (IsUserAuthenticated())
            {
                Social.ShowAchievementsUI();
            }
        }
        public void ShowLeaderboardWindow()
        {
            if (!IsUserAuthenticated())
            {
                Authenticate();
            }
            if (IsUserAuthenticated())
            {
                Social.ShowLeaderboardUI();
            }
        }
        private void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            Social.ShowAchievementsUI();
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
            foreach (var achDef in Manager<GameCenterManager>.Instance.achievementConfig.achievements)
            {
                string id = Manager<GameCenterManager>.Instance.achievementConfig.GetPlatformDependentId(achDef.id);
                Social.ReportProgress(id, 0, success => { });
            }
        }
        public void Initialize()
        {
            if (initialized)
            {
                return;
            }
#if UNITY_ANDROID
            PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
            // Activate the Google Play Games platform
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            Authenticate();
#endif
            initialized = true;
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
