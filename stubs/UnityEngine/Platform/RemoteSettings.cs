// Stand-in for UnityEngine's RemoteSettings: no settings server is reached, so every getter returns the
// default it is given; ForceUpdate raises Updated (nothing changed).
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue = false) { return defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return defaultValue; }

        public static void ForceUpdate()
        {
            Updated?.Invoke();
        }
    }
}
