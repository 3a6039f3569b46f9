// Stand-ins for UnityEngine's AudioSettings (the audio clock) and AudioListener (global volume and pause).
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        // Seconds on the audio clock; it follows the unscaled game clock.
        public static double dspTime { get { return Time.unscaledTime; } }
    }

    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = Mathf.Clamp01(value); }
        }

        public static bool pause { get; set; }
    }
}
