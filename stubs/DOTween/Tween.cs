// Stand-in for DOTween's Tween, Tweener and TweenerCore: a tween's settings, its play state and the
// timeline logic (delay, loops Restart/Yoyo/Incremental, callbacks); a TweenerCore moves one value
// through a getter/setter pair with its ease.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Game-time slack under which a loop counts as finished (float sums of frame times fall short).
        internal const float Epsilon = 0.0001f;

        public float timeScale = 1f;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal TweenCallback onUpdate;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool startupDone;
        internal bool isComplete;
        internal bool delayComplete = true;
        internal float elapsedDelay;
        internal int completedLoops;
        internal float position;          // time inside the current loop
        internal int rewindCount;
        internal Sequence sequenceParent;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Time played so far, delay excluded.
        internal float Elapsed
        {
            get { return isComplete ? FullDuration : completedLoops * duration + position; }
        }

        internal abstract void Startup();

        // Shows the state at `pos` inside loop number `loop`.
        internal abstract void Render(int loop, float pos, bool callbacks);

        // Puts the targets back to their start values (nothing reached yet).
        internal abstract void RenderStart();

        internal virtual void OnLoopStart()
        {
        }

        // One tick of a top-level tween.
        internal void Update(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            Advance(dt, true);
        }

        // Moves forward by dt of tween time. Nested tweens fire their own callbacks only when `callbacks`.
        internal void Advance(float dt, bool callbacks)
        {
            if (!startupDone)
            {
                Startup();
            }
            if (isComplete)
            {
                return;
            }
            bool fireComplete = callbacks || sequenceParent == null;
            if (duration <= 0f)
            {
                // Zero-length: straight to the end (pos > 0 means "end" for a zero-length tween).
                Render(0, 1f, callbacks);
                completedLoops = loops < 0 ? 1 : loops;
                position = 0f;
                isComplete = true;
                isPlaying = false;
                if (callbacks)
                {
                    onUpdate?.Invoke();
                    onStepComplete?.Invoke();
                }
                if (fireComplete)
                {
                    onComplete?.Invoke();
                }
                return;
            }
            float pos = position + dt;
            int steps = 0;
            bool completed = false;
            while (pos >= duration - Epsilon)
            {
                steps++;
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    completed = true;
                    pos = duration;
                    break;
                }
                Render(completedLoops, duration, callbacks);
                completedLoops++;
                pos -= duration;
                if (pos < 0f)
                {
                    pos = 0f;
                }
                position = 0f;
                OnLoopStart();
            }
            position = pos;
            int rewinds = rewindCount;
            Render(completedLoops, pos, callbacks);
            if (rewinds != rewindCount)
            {
                // Restarted by one of its own callbacks: it plays again from the start.
                return;
            }
            if (completed)
            {
                completedLoops = loops;
                isComplete = true;
                isPlaying = false;
            }
            if (callbacks)
            {
                onUpdate?.Invoke();
                for (int i = 0; i < steps; i++)
                {
                    onStepComplete?.Invoke();
                }
            }
            if (completed && fireComplete)
            {
                onComplete?.Invoke();
            }
        }

        // Goes to an absolute time (used by sequences for their nested tweens).
        internal void Goto(float to, bool callbacks)
        {
            float now = Elapsed;
            if (to >= now)
            {
                Advance(to - now, callbacks);
                return;
            }
            if (!startupDone)
            {
                Startup();
            }
            isComplete = false;
            if (duration <= 0f)
            {
                completedLoops = 0;
                position = 0f;
                Render(0, 0f, false);
                return;
            }
            completedLoops = Math.Max(0, (int)(to / duration));
            position = to - completedLoops * duration;
            Render(completedLoops, position, false);
        }

        // Back to the start without pausing or playing.
        internal void DoRewind(bool includeDelay)
        {
            if (includeDelay)
            {
                elapsedDelay = 0f;
                delayComplete = delay <= 0f;
            }
            else
            {
                elapsedDelay = delay;
                delayComplete = true;
            }
            RewindInPlace();
        }

        // Back to the start, delay untouched.
        internal void RewindInPlace()
        {
            if (!startupDone)
            {
                Startup();
            }
            rewindCount++;
            completedLoops = 0;
            position = 0f;
            isComplete = false;
            RenderStart();
        }

        internal void DoKill()
        {
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);

        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);

        internal abstract void SetFrom();
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    // A tweener over a value of type T. `evaluate(start, end, x)` gives the value at eased progress x
    // (x past 1 for Incremental loops); `add` makes relative end values; `fixEnd(start, end)` adjusts the
    // end once the start is known (shortest-way rotations).
    internal sealed class TweenerCore<T> : Tweener
    {
        internal DOGetter<T> getter;
        internal DOSetter<T> setter;
        internal T startValue;
        internal T endValue;
        internal Func<T, T, float, T> evaluate;
        internal Func<T, T, T> add;
        internal Func<T, T, T> fixEnd;
        private bool startValueSet;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
            this.add = add;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            startupDone = true;
            if (!startValueSet)
            {
                startValue = getter();
            }
            if (isRelative && add != null)
            {
                endValue = add(startValue, endValue);
                isRelative = false;
            }
            FixEnd();
        }

        private void FixEnd()
        {
            if (fixEnd != null)
            {
                endValue = fixEnd(startValue, endValue);
            }
        }

        internal override void Render(int loop, float pos, bool callbacks)
        {
            // When the Unity target is destroyed, this stub only skips the setter, and the tween
            // keeps advancing and firing its callbacks; DOTween in safe mode kills such a tween
            // instead.
            if (TargetDestroyed())
            {
                return;
            }
            float t = duration > 0f ? pos / duration : (pos > 0f ? 1f : 0f);
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            float x = EaseManager.Evaluate(easeType, t);
            if (loopType == LoopType.Incremental)
            {
                x += loop;
            }
            setter(evaluate(startValue, endValue, x));
        }

        internal override void RenderStart()
        {
            Render(0, 0f, false);
        }

        // From(): the given value becomes the start (shown at once), the current value the end.
        internal override void SetFrom()
        {
            T from = endValue;
            endValue = getter();
            startValue = isRelative && add != null ? add(endValue, from) : from;
            isRelative = false;
            startValueSet = true;
            if (!TargetDestroyed())
            {
                setter(startValue);
            }
        }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            if (!active || sequenceParent != null)
            {
                return this;
            }
            endValue = Convert(newEndValue);
            isRelative = false;
            if (newDuration > 0f)
            {
                duration = newDuration;
            }
            if (snapStartValue)
            {
                startValue = getter();
                startValueSet = true;
            }
            if (startupDone)
            {
                FixEnd();
            }
            RewindInPlace();
            return this;
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            if (!active || sequenceParent != null)
            {
                return this;
            }
            startValue = Convert(newStartValue);
            startValueSet = true;
            if (newDuration > 0f)
            {
                duration = newDuration;
            }
            if (startupDone)
            {
                FixEnd();
            }
            RewindInPlace();
            return this;
        }

        private static T Convert(object value)
        {
            if (value is T v)
            {
                return v;
            }
            // A value of another type goes through Convert.ChangeType, which throws when it cannot
            // convert; DOTween instead logs an error and leaves the tween unchanged.
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
