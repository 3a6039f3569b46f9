// Stand-in for UnityEngine.Application, Debug, Screen, SleepTimeout and SystemInfo: an Android
// device with plain fixed values; Debug writes one line per message to standard output, and so does OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // env GAME_DATA, else ~/.zalvevex-game; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zalvevex-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// A fixed value here; Unity returns the version set in the project's Player Settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        public static int targetFrameRate { get; set; } = -1;

        // Logs the address; nothing is opened.
        public static void OpenURL(string url) { Debug.Log("Application: open URL " + url); }

        // env GAME_OFFLINE=1: no network (WWW requests fail too).
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception) { LogError(exception); }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// Here the new size shows at once and fullscreen is ignored; in Unity the change happens
        /// after the current frame ends and also sets full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Android Stand-in Device"; } }

        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }

        public static int graphicsMemorySize { get { return 2048; } }

        public static bool graphicsMultiThreaded { get { return true; } }

        public static int processorCount { get { return 8; } }

        public static int processorFrequency { get { return 2000; } }

        public static int systemMemorySize { get { return 4096; } }
    }
}
