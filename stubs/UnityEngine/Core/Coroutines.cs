// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForSecondsRealtime,
// WaitWhile, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation) and the scheduler that
// resumes them in the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double m_WaitUntil = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0)
                    m_WaitUntil = Time.s_Unscaled + waitTime;
                if (Time.s_Unscaled < m_WaitUntil - Time.Epsilon)
                    return true;
                m_WaitUntil = -1;
                return false;
            }
        }
    }

    /// <summary>
    /// Unity also has WaitUntil, which waits until its predicate becomes true; it is not defined in
    /// this stub.
    /// </summary>
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    /// <summary>
    /// Only isDone, progress and completed are here; Unity's AsyncOperation also has
    /// allowSceneActivation and priority, so a load cannot be held back before activation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
            completed?.Invoke(this);
        }
    }

    // Runs every coroutine: at once up to its first yield, then in the frame loop when its yield is satisfied.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (true)
            {
                bool moved;
                try
                {
                    moved = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                }
                if (!moved || c.m_Done)
                {
                    Finish(c);
                    return;
                }
                if (Wait(c, c.m_Routine.Current))
                    return;
            }
        }

        // Records what the coroutine waits for; false when that is already satisfied and it goes on at once.
        private static bool Wait(Coroutine c, object yielded)
        {
            c.m_Wait = yielded;
            switch (yielded)
            {
                case WaitForSeconds w:
                    c.m_ResumeTime = Time.s_Time + w.m_Seconds;
                    return true;
                case WaitForEndOfFrame _:
                    return true;
                case Coroutine child:
                    return !child.m_Done;
                case AsyncOperation op:
                    return !op.isDone;
                case CustomYieldInstruction custom:
                    return custom.keepWaiting;
                case IEnumerator nested:
                    Coroutine inner = Start(c.m_Owner, nested);
                    c.m_Wait = inner;
                    return !inner.m_Done;
                default:
                    c.m_ResumeFrame = Time.frameCount + 1;
                    return true;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case WaitForSeconds _:
                    return Time.s_Time >= c.m_ResumeTime - Time.Epsilon;
                case WaitForEndOfFrame _:
                    return false;
                case Coroutine child:
                    return child.m_Done;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return Time.frameCount >= c.m_ResumeFrame;
            }
        }

        internal static void Tick()
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (!c.m_Done && Ready(c))
                    Advance(c);
        }

        internal static void EndOfFrame()
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame)
                    Advance(c);
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && ((coroutine != null && c == coroutine) || (routine != null && c.m_Routine == routine)))
                    Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner))
                    Finish(c);
        }

        internal static void Clear() { s_Running.Clear(); }
    }
}
