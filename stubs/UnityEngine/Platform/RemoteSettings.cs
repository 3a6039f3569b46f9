// Stand-in for UnityEngine's RemoteSettings: no settings server is reached, so every getter returns the
// default it is given and Updated is never raised.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated { add { } remove { } }

        public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return defaultValue; }
    }
}
