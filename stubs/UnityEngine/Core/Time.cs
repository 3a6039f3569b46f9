// Stand-in for UnityEngine.Time: fixed frames of game time advanced by Engine.Step (no real time passes).
namespace UnityEngine
{
    public static class Time
    {
        internal const double Epsilon = 1e-5;

        internal static double s_Time;
        internal static double s_Unscaled;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }

        public static float unscaledTime { get { return (float)s_Unscaled; } }

        /// <summary>
        /// realtimeSinceStartup returns the same unscaled game time that Advance adds up from fixed
        /// frames. In Unity it is wall-clock time, so here it stands still between steps.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }

        public static float deltaTime { get { return s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get { return s_FrameCount; } }

        internal static void Advance()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = Engine.FrameTime;
            s_DeltaTime = Engine.FrameTime * timeScale;
            s_Time += s_DeltaTime;
            s_Unscaled += s_UnscaledDeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
