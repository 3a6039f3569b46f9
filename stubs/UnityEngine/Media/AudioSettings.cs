// Stand-in for UnityEngine's AudioSettings: the audio clock.
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        // Seconds on the audio clock; it follows the unscaled game clock.
        public static double dspTime { get { return Time.unscaledTime; } }
    }
}
