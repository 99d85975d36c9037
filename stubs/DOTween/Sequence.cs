// Stands in for DOTween's Sequence (DG.Tweening): tweens and callbacks placed on one timeline.
namespace DG.Tweening
{
    using System;
    using System.Collections.Generic;
    using DG.Tweening.Core;

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float At;
            internal int Order;
            internal Tween Tween;
            internal TweenCallback Callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private bool _sorted = true;
        private float _lastTweenInsertTime;
        private bool _zeroCallbacksFired;

        internal Sequence()
            : base(Ease.Linear)
        {
            TweenManager.Add(this);
        }

        public Sequence Append(Tween t)
        {
            return Place(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Place(_lastTweenInsertTime, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            return Place(atPosition, t);
        }

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(interval, 0f);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            atPosition = Math.Max(atPosition, 0f);
            AddItem(new Item { At = atPosition, Callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        private Sequence Place(float at, Tween t)
        {
            at = Math.Max(at, 0f);
            _lastTweenInsertTime = at;
            TweenManager.Remove(t);
            t.parent = this;
            t.isPlaying = false;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            AddItem(new Item { At = at, Tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        private void AddItem(Item item)
        {
            item.Order = _items.Count;
            _items.Add(item);
            _sorted = false;
        }

        private void Sort()
        {
            if (_sorted)
            {
                return;
            }
            _items.Sort((a, b) => a.At != b.At ? a.At.CompareTo(b.At) : a.Order.CompareTo(b.Order));
            _sorted = true;
        }

        private float EaseTime(float t)
        {
            if (duration <= 0f || ease == Ease.Linear)
            {
                return t;
            }
            if (t >= duration)
            {
                return duration;
            }
            float e = Eases.Evaluate(ease, t / duration);
            return Math.Min(Math.Max(e, 0f), 1f) * duration;
        }

        /// <summary>
        /// Forward: renders children in start order and fires callbacks in (from, to] (callbacks
        /// at 0 too when leaving the start). Backward: the reverse, firing callbacks in [to, from).
        /// </summary>
        internal override void RenderContent(float from, float to, bool forward, bool fire)
        {
            Sort();
            float ef = EaseTime(from);
            float et = EaseTime(to);
            Item[] items = _items.ToArray();
            if (forward)
            {
                bool zero = ef <= 0f && !_zeroCallbacksFired;
                if (ef <= 0f)
                {
                    _zeroCallbacksFired = true;
                }
                foreach (Item item in items)
                {
                    if (!active)
                    {
                        return;
                    }
                    if (item.Callback != null)
                    {
                        if (fire && ((ef < item.At && item.At <= et) || (zero && item.At <= 0f)))
                        {
                            TweenManager.Invoke(item.Callback);
                        }
                    }
                    else if (item.At <= et && item.At + item.Tween.FullDuration >= ef && item.Tween.active)
                    {
                        item.Tween.MoveTo(et - item.At, fire, true);
                    }
                }
            }
            else
            {
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    if (!active)
                    {
                        return;
                    }
                    Item item = items[i];
                    if (item.Callback != null)
                    {
                        if (fire && et <= item.At && item.At < ef)
                        {
                            TweenManager.Invoke(item.Callback);
                        }
                    }
                    else if (item.At <= ef && item.At + item.Tween.FullDuration >= et && item.Tween.active)
                    {
                        item.Tween.MoveTo(et - item.At, fire, false);
                    }
                }
                if (et <= 0f)
                {
                    _zeroCallbacksFired = false;
                }
            }
        }

        internal override void OnRestartCycle(bool forward)
        {
            if (forward)
            {
                RenderContent(content, 0f, false, false);
                content = 0f;
            }
            else
            {
                RenderContent(content, duration, true, false);
                content = duration;
            }
        }

        internal override void OnKilled()
        {
            foreach (Item item in _items)
            {
                if (item.Tween != null)
                {
                    item.Tween.active = false;
                }
            }
        }
    }
}
