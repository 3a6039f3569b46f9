// Stand-in for UnityEngine's Animator: a plain state holder (no animation is evaluated). It keeps the
// parameters set by name hash, the state last played and the playback speed.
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
        [NonSerialized] private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        [NonSerialized] private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        [NonSerialized] private readonly HashSet<int> m_Triggers = new HashSet<int>();

        public static Action<Animator, int> StatePlayed;

        [SerializeField] private float m_Speed = 1f;
        [NonSerialized] private int m_StateHash;
        [NonSerialized] private float m_NormalizedTime;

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

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateHash = stateNameHash;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            StatePlayed?.Invoke(this, stateNameHash);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Triggers.Add(id); StatePlayed?.Invoke(this, id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value)
        {
            bool was = GetBool(id);
            m_Bools[id] = value;
            if (value && !was)
                StatePlayed?.Invoke(this, id);
        }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return m_Triggers.Contains(id) || (m_Bools.TryGetValue(id, out bool v) && v); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return m_Floats.TryGetValue(id, out float v) ? v : 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return m_Ints.TryGetValue(id, out int v) ? v : 0; }
    }
}
