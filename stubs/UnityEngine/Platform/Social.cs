// Stand-ins for UnityEngine's Social and UnityEngine.SocialPlatforms: one local user who authenticates at
// once as "Player"; reported achievement progress and scores are kept in memory and logged, and the
// platform's UI calls log a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
        void ReportProgress(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        private bool m_Authenticated;

        public string userName { get { return "Player"; } }
        public string id { get { return "0"; } }
        public bool authenticated { get { return m_Authenticated; } }

        public void Authenticate(Action<bool> callback)
        {
            if (!m_Authenticated)
                Debug.Log("Social: authenticated as local user " + userName);
            m_Authenticated = true;
            callback?.Invoke(true);
        }
    }

    public class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
        public DateTime lastReportedDate { get; internal set; }

        public void ReportProgress(Action<bool> callback)
        {
            Social.ReportProgress(id, percentCompleted, callback);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser s_LocalUser = new LocalUser();
        private static readonly List<Achievement> s_Achievements = new List<Achievement>();
        private static readonly Dictionary<string, long> s_Scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return s_LocalUser; } }

        /// <summary>
        /// Progress is recorded here even before Authenticate, while Unity's built-in local
        /// platform first requires an authenticated user.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement a = s_Achievements.Find(x => x.id == achievementID);
            if (a == null)
            {
                a = new Achievement(achievementID, progress);
                s_Achievements.Add(a);
            }
            a.percentCompleted = progress;
            a.lastReportedDate = DateTime.Now;
            Debug.Log("Social: achievement " + achievementID + " progress " + progress.ToString(CultureInfo.InvariantCulture));
            callback?.Invoke(true);
        }

        /// <summary>
        /// A score is likewise taken here without an authenticated user.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            s_Scores[board] = score;
            Debug.Log("Social: score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            var copies = new IAchievement[s_Achievements.Count];
            for (int i = 0; i < copies.Length; i++)
                copies[i] = new Achievement(s_Achievements[i].id, s_Achievements[i].percentCompleted) { lastReportedDate = s_Achievements[i].lastReportedDate };
            callback?.Invoke(copies);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: ShowAchievementsUI (" + s_Achievements.Count + " achievements reported)");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: ShowLeaderboardUI (" + s_Scores.Count + " leaderboards reported)");
        }
    }
}
