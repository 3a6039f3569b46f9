// Stand-in for UnityEngine's (legacy) Animation component: a plain state holder that remembers which
// clip was last played; nothing is animated, so a played clip counts as playing until Stop.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [NonSerialized] private string m_Playing;

        public bool isPlaying { get { return m_Playing != null; } }

        public bool Play() { return Play("Default"); }

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }

        public bool IsPlaying(string name) { return m_Playing == name; }

        public void Stop() { m_Playing = null; }
    }
}
