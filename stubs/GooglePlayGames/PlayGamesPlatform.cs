// Stand-in for the Google Play Games plugin's PlayGamesPlatform: sign-in succeeds as Social's local user
// ("Player"); Activate makes it the active platform (no other effect here).
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_Instance;

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new PlayGamesPlatform();
                return s_Instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (DebugLogEnabled)
                Debug.Log("PlayGamesPlatform: initialized (saved games " + (configuration.EnableSavedGames ? "on" : "off") + ")");
        }

        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
                Debug.Log("PlayGamesPlatform: activated");
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            // Unlike the plugin, which signs in without showing UI when silent is true, this stub
            // ignores silent and passes the callback to Social.localUser.
            Social.localUser.Authenticate(callback);
        }

        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }
    }
}
