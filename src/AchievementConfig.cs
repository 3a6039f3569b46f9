using System.Collections.Generic;
using UnityEngine;

public class AchievementConfig : ScriptableObject
{
    [System.Serializable]
    public class Definition
    {
        public string id;

        [Tooltip("Remember about namespaces!")]
        public string iosId;

        public string androidId;
    }

    public List<Definition> achievements = new List<Definition>();
    public Dictionary<string, Definition> achievementConfigMap = new Dictionary<string, Definition>();

    public void Init()
    {
        foreach (Definition def in achievements)
        {
            if(!achievementConfigMap.ContainsKey(def.id))
            {
                achievementConfigMap.Add(def.id, def);
            }
        }
    }

    public string GetPlatformDependentId(string achievementId)
    {
        if (achievementConfigMap.Count == 0)
        {
            Init();
        }
        Definition achievement;

        if (achievementConfigMap.TryGetValue(achievementId, out achievement))
        {
#if UNITY_IOS
            return achievement.iosId;
#else
            return achievement.androidId;
#endif
        }

        Debug.LogError("Achievement: " + achievementId + " not found in definition!");
        return null;
    }
}
