// Stand-in for UnityEngine's Animator: a plain state holder (no animation is evaluated). It keeps the
// bool and trigger parameters set by name hash and the playback speed.
// Non-Unity hook: the clips (and their animation events) are art and absent, so the static StatePlayed is called
// with the animator and the hash whenever the code plays a state: Play, SetTrigger, or SetBool turning a bool on.
// The scene code keeps the table of which events a state raises.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        [NonSerialized] private readonly HashSet<int> m_Triggers = new HashSet<int>();

        public static Action<Animator, int> StatePlayed;

        [SerializeField] private float m_Speed = 1f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public static int StringToHash(string name)
        {
            // CRC-32 of the UTF-8 bytes, as a signed int.
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            StatePlayed?.Invoke(this, stateNameHash);
        }

        public void SetTrigger(int id) { m_Triggers.Add(id); StatePlayed?.Invoke(this, id); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }

        public void SetBool(int id, bool value)
        {
            bool was = GetBool(id);
            m_Bools[id] = value;
            if (value && !was)
                StatePlayed?.Invoke(this, id);
        }
        public bool GetBool(int id) { return m_Triggers.Contains(id) || (m_Bools.TryGetValue(id, out bool v) && v); }
    }
}
