// Stand-in for DOTween's Sequence: a timeline of nested tweens and callbacks placed by Append/Insert,
// played as one tween (nested tweens leave the tween manager and are driven by the sequence).
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastPos = -1f;   // last rendered time in the current loop; -1: loop not begun

        // The timeline itself runs linearly (the game sets no ease on a Sequence).
        internal Sequence()
        {
            TweenManager.Add(this);
        }

        internal void AddTween(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this)
            {
                return;
            }
            TweenManager.Remove(t);
            t.sequenceParent = this;
            t.autoKill = false;
            t.isPlaying = true;
            atPosition += t.delay;
            t.delay = 0f;
            t.elapsedDelay = 0f;
            t.delayComplete = true;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            float end = atPosition + t.FullDuration;
            if (end > duration)
            {
                duration = end;
            }
            AddItem(new Item { time = atPosition, tween = t });
        }

        internal void AddCallback(float atPosition, TweenCallback callback)
        {
            if (atPosition > duration)
            {
                duration = atPosition;
            }
            AddItem(new Item { time = atPosition, callback = callback });
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        // Keeps the items ordered by time, ties in the order they were added.
        private void AddItem(Item item)
        {
            int i = _items.Count;
            while (i > 0 && _items[i - 1].time > item.time)
            {
                i--;
            }
            _items.Insert(i, item);
        }

        internal override void Startup()
        {
            startupDone = true;
        }

        internal override void Render(int loop, float pos, bool callbacks)
        {
            // Render never reads easeType, so SetEase on a Sequence has no effect in this stub; in
            // DOTween the ease applies to the sequence's whole timeline.
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float p = backwards ? duration - pos : pos;
            float prev = _lastPos;
            if (prev < 0f && backwards)
            {
                prev = duration + 1f;
            }
            _lastPos = p;
            if (p >= prev)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    Item item = _items[i];
                    if (item.tween == null)
                    {
                        if (item.time > prev && item.time <= p && callbacks)
                        {
                            item.callback?.Invoke();
                        }
                    }
                    else if (p >= item.time && !item.tween.isComplete && item.tween.active)
                    {
                        item.tween.Goto(p - item.time, callbacks);
                    }
                }
            }
            else
            {
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    Item item = _items[i];
                    if (item.tween != null && item.tween.startupDone && item.tween.active && prev > item.time)
                    {
                        item.tween.Goto(p > item.time ? p - item.time : 0f, false);
                    }
                }
            }
        }

        internal override void RenderStart()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Tween t = _items[i].tween;
                if (t != null && t.startupDone && t.active)
                {
                    t.RewindInPlace();
                }
            }
            _lastPos = -1f;
        }

        internal override void OnLoopStart()
        {
            if (loopType != LoopType.Yoyo)
            {
                RenderStart();
            }
            _lastPos = -1f;
        }

        internal void KillNested()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                Tween t = _items[i].tween;
                if (t != null)
                {
                    t.active = false;
                    t.isPlaying = false;
                    (t as Sequence)?.KillNested();
                }
            }
        }
    }
}
