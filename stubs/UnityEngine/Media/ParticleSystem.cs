// Stand-in for UnityEngine's ParticleSystem: a plain state holder (no particles are simulated). It keeps
// time, and its module structs (main, emission, shape) write through to it.
using System;

namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        Cone = 4,
        SkinnedMeshRenderer = 14
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private MinMaxCurve m_StartRotationZ = 0f;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] private Burst[] m_Bursts = new Burst[0];
        [SerializeField] private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        [SerializeField] private SkinnedMeshRenderer m_ShapeSkinnedMeshRenderer;

        [NonSerialized] private float m_Time;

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

        /// <summary>
        /// The body is empty, so nothing starts and time never advances; in Unity, Play starts
        /// emission and the simulation moves time forward each frame.
        /// </summary>
        public void Play(bool withChildren)
        {
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                ps.m_Time = 0f;
        }

        public void Pause() { Pause(true); }

        /// <summary>
        /// The body is empty here, unlike Unity, where Pause freezes the system and its children
        /// until they are played again.
        /// </summary>
        public void Pause(bool withChildren)
        {
        }

        // Fast-forwards by t seconds (from 0 when restart).
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart)
                    ps.m_Time = 0f;
                ps.m_Time += Mathf.Max(0f, t);
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null)
                return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        /// <summary>
        /// This stub keeps only a single constant, whereas Unity's MinMaxCurve also holds a mode, a
        /// minimum constant and curves.
        /// </summary>
        public struct MinMaxCurve
        {
            private float m_Max;

            public MinMaxCurve(float constant)
            {
                m_Max = constant;
            }

            public float constant { get { return m_Max; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Burst
        {
            private short m_MinCount;
            private short m_MaxCount;

            public short minCount { get { return m_MinCount; } set { m_MinCount = value; } }
            public short maxCount { get { return m_MaxCount; } set { m_MaxCount = value; } }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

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
