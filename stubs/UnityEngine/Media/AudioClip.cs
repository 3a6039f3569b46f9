// Stand-in for UnityEngine's AudioClip: sound data reduced to its length (samples / frequency); a blank
// clip (a placeholder from Resources) lasts one second.
namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0
    }

    public sealed class AudioClip : Object
    {
        private int m_Samples = 44100;
        private int m_Frequency = 44100;

        private AudioClip()
        {
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }
    }
}
