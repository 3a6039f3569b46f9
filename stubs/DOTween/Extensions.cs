// Stand-in for DOTween's extension classes: the shortcut tweens the game starts on Transform, UI and
// audio components (ShortcutExtensions, ShortcutExtensionsTMPText), the chained settings
// (TweenSettingsExtensions) and the controls (TweenExtensions).
using System;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Shortcuts.Vec3(target, () => target.position, v => target.position = Shortcuts.Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Shortcuts.Vec3(target, () => target.localPosition, v => target.localPosition = Shortcuts.Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Shortcuts.Float(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? MathF.Round(v) : v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Vector3> t = Shortcuts.Vec3(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration);
            if (mode == RotateMode.Fast)
            {
                t.fixEnd = Shortcuts.ShortestRotation;
            }
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Vector3> t = Shortcuts.Vec3(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration);
            if (mode == RotateMode.Fast)
            {
                t.fixEnd = Shortcuts.ShortestRotation;
            }
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Shortcuts.Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Shortcuts.Float(target, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration);
        }

        // Springs the scale by `punch` and back, `vibrato` swings; elasticity (0..1) is how far it
        // swings past the start on the way back.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            TweenerCore<Vector3> t = Shortcuts.Vec3(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration);
            t.evaluate = Shortcuts.Punch(punch, vibrato, elasticity);
            t.add = null;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            TweenerCore<Vector3> t = Shortcuts.Vec3(target, () => target.position, v => target.position = Shortcuts.Snap(v, snapping), Vector3.zero, duration);
            t.evaluate = Shortcuts.Shake(duration, strength, vibrato, randomness, fadeOut);
            t.add = null;
            return t;
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            TweenerCore<Vector3> t = Shortcuts.Vec3(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration);
            t.evaluate = Shortcuts.Shake(duration, strength, vibrato, randomness, fadeOut);
            t.add = null;
            return t;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Shortcuts.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Shortcuts.Float(target, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Shortcuts.Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return Shortcuts.Float(target, () => target.value, v => target.value = snapping ? MathF.Round(v) : v, endValue, duration);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return Shortcuts.Float(target, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOScale(this TMP_Text target, float endValue, float duration)
        {
            Transform tr = target.transform;
            return Shortcuts.Vec3(target, () => tr.localScale, v => tr.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }
    }

    internal static class Shortcuts
    {
        public static TweenerCore<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, TweenValues.LerpFloat, TweenValues.AddFloat) { target = target };
        }

        public static TweenerCore<Vector3> Vec3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, TweenValues.LerpVector3, TweenValues.AddVector3) { target = target };
        }

        public static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        // RotateMode.Fast: each euler axis turns the short way (at most 180 degrees).
        public static Vector3 ShortestRotation(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Wrap(end.x - start.x), start.y + Wrap(end.y - start.y), start.z + Wrap(end.z - start.z));
        }

        private static float Wrap(float degrees)
        {
            float d = degrees % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }

        // Offset from the start value: a sine swing damped to zero at the end.
        public static Func<Vector3, Vector3, float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity)
        {
            int swings = Math.Max(1, vibrato);
            return (start, end, x) =>
            {
                float t = Math.Clamp(x, 0f, 1f);
                float swing = MathF.Sin(t * swings * MathF.PI);
                if (swing < 0f)
                {
                    swing *= elasticity;
                }
                return start + punch * (swing * (1f - t));
            };
        }

        // Offset from the start value: straight moves between random points of size `strength`
        // (fading to zero when fadeOut), each turning 180 +- randomness degrees from the last, back to
        // the start at the end.
        public static Func<Vector3, Vector3, float, Vector3> Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int count = Math.Max(2, (int)MathF.Round(vibrato * duration));
            Vector3[] points = new Vector3[count + 1];
            points[0] = UnityEngine.Vector3.zero;
            points[count] = UnityEngine.Vector3.zero;
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                float size = fadeOut ? strength * (1f - (float)i / count) : strength;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float rad = angle * MathF.PI / 180f;
                points[i] = new Vector3(MathF.Cos(rad) * size, MathF.Sin(rad) * size, 0f);
            }
            return (start, end, x) =>
            {
                float f = Math.Clamp(x, 0f, 1f) * count;
                int i = Math.Min((int)f, count - 1);
                return start + points[i] + (points[i + 1] - points[i]) * (f - i);
            };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null)
            {
                t.delay = delay;
                t.elapsedDelay = 0f;
                t.delayComplete = delay <= 0f;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null)
            {
                t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone && t.sequenceParent == null)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        // The tween runs from the given value to the current one; the target jumps to the given value now.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && t.active && !t.startupDone && t.sequenceParent == null)
            {
                t.SetFrom();
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStepComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.AddTween(s.duration, t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active)
            {
                s.AddTween(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active)
            {
                s.AddCallback(s.duration, callback);
            }
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active)
            {
                s.AddCallback(atPosition, callback);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.AddInterval(interval);
            }
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.isPlaying;
        }

        // Back to the start and playing (from before the delay when includeDelay).
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t.delay = changeDelayTo;
            }
            t.DoRewind(includeDelay);
            t.isPlaying = true;
        }

        // Back to the start and paused.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            t.isPlaying = false;
            t.DoRewind(includeDelay);
        }

        // Straight to the end (nothing for infinite loops); nested sequence callbacks fire only when withCallbacks.
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.sequenceParent != null || t.loops < 0 || t.isComplete)
            {
                return;
            }
            t.elapsedDelay = t.delay;
            t.delayComplete = true;
            t.Advance(t.FullDuration - t.Elapsed, withCallbacks);
            if (t.active && t.isComplete && t.autoKill)
            {
                t.Kill(false);
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Complete(false);
                if (!t.active)
                {
                    return;
                }
            }
            t.DoKill();
            (t as Sequence)?.KillNested();
        }

        /// <summary>
        /// Returns a CustomYieldInstruction that the coroutine runner polls each frame until the
        /// tween is complete or no longer active, whereas DOTween returns a Coroutine that it
        /// starts on its own component.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTweenCompletion(t);
        }

        private sealed class WaitForTweenCompletion : CustomYieldInstruction
        {
            private readonly Tween _tween;

            public WaitForTweenCompletion(Tween tween)
            {
                _tween = tween;
            }

            public override bool keepWaiting
            {
                get { return _tween != null && _tween.active && !_tween.isComplete; }
            }
        }
    }
}
