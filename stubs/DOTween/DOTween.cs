// Stand-in for DOTween's DOTween class and tween manager: creates generic tweens and sequences and
// advances every playing tween once a frame from the engine stand-in's TweenTick (scaled or unscaled
// time times the tween's timeScale); also LoopType, RotateMode and TweenCallback.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// DOTween's own RotateMode also has WorldAxisAdd and LocalAxisAdd; this stub has only Fast and
    /// FastBeyond360.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    /// <summary>
    /// This stub has only the float and int To overloads and Sequence; DOTween itself also has To
    /// for other types such as Vector3 and Color, and members such as Init, KillAll and a global
    /// timeScale.
    /// </summary>
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, TweenValues.LerpFloat, TweenValues.AddFloat);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, TweenValues.LerpInt, TweenValues.AddInt);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    internal static class TweenValues
    {
        public static float LerpFloat(float a, float b, float x)
        {
            return a + (b - a) * x;
        }

        public static float AddFloat(float a, float b)
        {
            return a + b;
        }

        public static int LerpInt(int a, int b, float x)
        {
            return (int)System.Math.Round(a + (b - a) * (double)x);
        }

        public static int AddInt(int a, int b)
        {
            return a + b;
        }

        public static Vector3 LerpVector3(Vector3 a, Vector3 b, float x)
        {
            return a + (b - a) * x;
        }

        public static Vector3 AddVector3(Vector3 a, Vector3 b)
        {
            return a + b;
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static int s_LastFrame;

        static TweenManager()
        {
            Engine.TweenTick += Tick;
        }

        internal static void Add(Tween t)
        {
            DropAfterEngineReset();
            Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            Tweens.Remove(t);
        }

        internal static Tween[] Snapshot()
        {
            return Tweens.ToArray();
        }

        // Engine.Reset (in-process tests) sets the frame count back to 0: the tweens of the old world go
        // with its objects.
        private static void DropAfterEngineReset()
        {
            int frame = Engine.FrameCount;
            if (frame < s_LastFrame)
            {
                foreach (Tween t in Snapshot())
                {
                    t.Kill(false);
                }
            }
            s_LastFrame = frame;
        }

        // Tweens made during the tick start on the next one.
        private static void Tick()
        {
            DropAfterEngineReset();
            foreach (Tween t in Snapshot())
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.Kill(false);
                    continue;
                }
                if (!t.isPlaying)
                {
                    continue;
                }
                float dt = (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale;
                t.Update(dt);
                if (t.active && t.isComplete && t.autoKill)
                {
                    t.Kill(false);
                }
            }
        }
    }
}
