using System.Collections.Generic;
using UnityEngine;

public class LeaderboardConfig : ScriptableObject
{

      [System.Serializable]
      public class Definition
      {
            public string id;
            public string iosId;
            public string androidId;
            public string devAndroidId;
      }

      public List<Definition> leaderboards = new List<Definition>();
      public Dictionary<string, Definition> leaderboardConfigMap = new Dictionary<string, Definition>();

      public void Init()
      {
            foreach (Definition def in leaderboards)
            {
                  if (!leaderboardConfigMap.ContainsKey(def.id))
                  {
                        leaderboardConfigMap.Add(def.id, def);
                  }
            }
      }

      public string GetPlatformDependentId(string leaderboardId)
      {
            if (leaderboardConfigMap.Count == 0)
            {
                  Init();
            }
            Definition leaderboard;

            if (leaderboardConfigMap.TryGetValue(leaderboardId, out leaderboard))
            {
#if UNITY_IOS
                  return leaderboard.iosId;
#else
                  return leaderboard.androidId;
#endif
            }

            Debug.LogError("Leaderboard: " + leaderboardId + " not found in definition!");
            return null;
      }
}
