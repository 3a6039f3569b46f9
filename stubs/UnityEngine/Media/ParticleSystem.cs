// Stand-in for UnityEngine's ParticleSystem: a plain state holder (no particles are simulated). It keeps
// playing/paused state and time, and its module structs (main, emission, shape) write through to it.
using System;

namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        Hemisphere = 2,
        Cone = 4,
        Box = 5,
        Mesh = 6,
        ConeVolume = 7,
        Circle = 10,
        SingleSidedEdge = 12,
        MeshRenderer = 13,
        SkinnedMeshRenderer = 14,
        BoxShell = 15,
        BoxEdge = 16,
        Donut = 17,
        Rectangle = 18,
        Sprite = 19,
        SpriteRenderer = 20
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private MinMaxCurve m_StartRotationZ = 0f;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] private Burst[] m_Bursts = new Burst[0];
        [SerializeField] private bool m_ShapeEnabled = true;
        [SerializeField] private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        [SerializeField] private SkinnedMeshRenderer m_ShapeSkinnedMeshRenderer;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_Time;

        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { return m_Playing && m_EmissionEnabled; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = Mathf.Max(0f, value); }
        }

        public float startLifetime
        {
            get { return m_StartLifetime.constant; }
            set { m_StartLifetime = value; }
        }

        public bool enableEmission
        {
            get { return m_EmissionEnabled; }
            set { m_EmissionEnabled = value; }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = true;
                ps.m_Paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = false;
                ps.m_Paused = false;
                ps.m_Time = 0f;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_Playing)
                {
                    ps.m_Playing = false;
                    ps.m_Paused = true;
                }
            }
        }

        // Fast-forwards by t seconds (from 0 when restart), then leaves the system paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart)
                    ps.m_Time = 0f;
                ps.m_Time += Mathf.Max(0f, t);
                ps.m_Playing = false;
                ps.m_Paused = true;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null)
                return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public struct MinMaxCurve
        {
            private float m_Min;
            private float m_Max;

            public MinMaxCurve(float constant)
            {
                m_Min = constant;
                m_Max = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_Min = min;
                m_Max = max;
            }

            public float constant { get { return m_Max; } set { m_Min = value; m_Max = value; } }
            public float constantMin { get { return m_Min; } set { m_Min = value; } }
            public float constantMax { get { return m_Max; } set { m_Max = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Burst
        {
            private float m_Time;
            private short m_MinCount;
            private short m_MaxCount;

            public Burst(float time, short count)
            {
                m_Time = time;
                m_MinCount = count;
                m_MaxCount = count;
            }

            public Burst(float time, short minCount, short maxCount)
            {
                m_Time = time;
                m_MinCount = minCount;
                m_MaxCount = maxCount;
            }

            public float time { get { return m_Time; } set { m_Time = value; } }
            public short minCount { get { return m_MinCount; } set { m_MinCount = value; } }
            public short maxCount { get { return m_MaxCount; } set { m_MaxCount = value; } }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve startLifetime
            {
                get { return m_System.m_StartLifetime; }
                set { m_System.m_StartLifetime = value; }
            }

            public MinMaxCurve startRotationZ
            {
                get { return m_System.m_StartRotationZ; }
                set { m_System.m_StartRotationZ = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }

            public int burstCount { get { return m_System.m_Bursts.Length; } }

            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, m_System.m_Bursts.Length);
                Array.Copy(m_System.m_Bursts, bursts, n);
                return n;
            }

            public void SetBursts(Burst[] bursts) { SetBursts(bursts, bursts.Length); }

            public void SetBursts(Burst[] bursts, int size)
            {
                var copy = new Burst[size];
                Array.Copy(bursts, copy, size);
                m_System.m_Bursts = copy;
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public bool enabled
            {
                get { return m_System.m_ShapeEnabled; }
                set { m_System.m_ShapeEnabled = value; }
            }

            public ParticleSystemShapeType shapeType
            {
                get { return m_System.m_ShapeType; }
                set { m_System.m_ShapeType = value; }
            }

            public SkinnedMeshRenderer skinnedMeshRenderer
            {
                get { return m_System.m_ShapeSkinnedMeshRenderer; }
                set { m_System.m_ShapeSkinnedMeshRenderer = value; }
            }
        }
    }
}
