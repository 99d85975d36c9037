// Stands in for DOTween's Tween (DG.Tweening): the timeline of a tween or sequence, its loops, direction and callbacks.
namespace DG.Tweening
{
    using System;
    using DG.Tweening.Core;

    /// <summary>
    /// A timeline of <see cref="duration"/> seconds played <see cref="loops"/> times (-1: forever).
    /// <see cref="position"/> runs over all loops; each loop ("cycle") maps to a content time
    /// 0..duration (mirrored on the odd cycles of a yoyo), which the subclass renders.
    /// Root tweens are moved by the runner on the frame loop; nested ones by their sequence.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool autoKill = true;
        internal bool isRelative;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool isComplete;
        internal float position;
        internal float content;
        internal int currentCycle;
        internal Sequence parent;
        internal UnityEngine.Object target;
        internal bool targetLost;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal TweenCallback onRewind;
        internal TweenCallback onUpdate;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
        }

        internal float FullDuration
        {
            get
            {
                if (duration <= 0f)
                {
                    return 0f;
                }
                return loops < 0 ? float.PositiveInfinity : duration * loops;
            }
        }

        private int LastCycle
        {
            get { return loops < 0 ? int.MaxValue : Math.Max(0, loops - 1); }
        }

        /// <summary>Renders content time <paramref name="to"/>, coming from <paramref name="from"/>.</summary>
        internal abstract void RenderContent(float from, float to, bool forward, bool fire);

        /// <summary>Called when a restart loop jumps from one cycle to the next.</summary>
        internal virtual void OnRestartCycle(bool forward)
        {
        }

        /// <summary>Called when the tween is killed, to kill what it holds.</summary>
        internal virtual void OnKilled()
        {
        }

        internal bool IsTargetGone
        {
            get { return targetLost || ((object)target != null && target == null); }
        }

        /// <summary>A frame's step of a root tween.</summary>
        internal void Advance(float dt)
        {
            MoveTo(isBackwards ? position - dt : position + dt, true, !isBackwards);
        }

        /// <summary>
        /// Moves the playhead to <paramref name="to"/> (over all loops), rendering each cycle it
        /// crosses, then raises update/complete/rewind and auto-kills a finished root tween.
        /// </summary>
        internal void MoveTo(float to, bool fire, bool forwardHint)
        {
            float full = FullDuration;
            if (to > full)
            {
                to = full;
            }
            if (to < 0f)
            {
                to = 0f;
            }
            float from = position;
            bool forward = to > from || (to == from && forwardHint);
            Walk(from, to, forward, fire);
            position = to;
            if (!active)
            {
                return;
            }
            if (fire)
            {
                TweenManager.Invoke(onUpdate);
            }
            if (forward && !float.IsInfinity(full) && to >= full)
            {
                if (!isComplete)
                {
                    isComplete = true;
                    if (parent == null)
                    {
                        isPlaying = false;
                    }
                    if (fire)
                    {
                        TweenManager.Invoke(onComplete);
                    }
                    if (parent == null && autoKill && active)
                    {
                        Kill();
                    }
                }
                return;
            }
            isComplete = false;
            if (!forward && to <= 0f && from > 0f)
            {
                if (parent == null)
                {
                    isPlaying = false;
                }
                if (fire)
                {
                    TweenManager.Invoke(onRewind);
                }
            }
        }

        private void Walk(float from, float to, bool forward, bool fire)
        {
            float d = duration;
            if (d <= 0f)
            {
                RenderCycle(0, 0f, 0f, forward, fire);
                return;
            }
            if (forward)
            {
                int k = (int)Math.Min(Math.Floor(from / d), LastCycle);
                double pos = from;
                while (true)
                {
                    EnterCycle(k);
                    double cs = (double)k * d;
                    double ce = cs + d;
                    bool last = k >= LastCycle;
                    double seg = Math.Min(to, ce);
                    RenderCycle(k, (float)(pos - cs), (float)(seg - cs), true, fire);
                    pos = seg;
                    if (!active || pos >= to || last)
                    {
                        return;
                    }
                    k++;
                }
            }
            else
            {
                int k = (int)Math.Max(0, Math.Min(Math.Ceiling(from / d) - 1, LastCycle));
                double pos = from;
                while (true)
                {
                    EnterCycle(k);
                    double cs = (double)k * d;
                    double seg = Math.Max(to, cs);
                    RenderCycle(k, (float)(pos - cs), (float)(seg - cs), false, fire);
                    pos = seg;
                    if (!active || pos <= to || k == 0)
                    {
                        return;
                    }
                    k--;
                }
            }
        }

        private void EnterCycle(int k)
        {
            if (k != currentCycle && loopType == LoopType.Restart)
            {
                OnRestartCycle(k > currentCycle);
            }
            currentCycle = k;
        }

        private void RenderCycle(int k, float fromLocal, float toLocal, bool forward, bool fire)
        {
            float d = Math.Max(duration, 0f);
            fromLocal = Math.Min(Math.Max(fromLocal, 0f), d);
            toLocal = Math.Min(Math.Max(toLocal, 0f), d);
            bool mirrored = loopType == LoopType.Yoyo && (k % 2) == 1;
            float cf = mirrored ? d - fromLocal : fromLocal;
            float ct = mirrored ? d - toLocal : toLocal;
            RenderContent(cf, ct, mirrored ? !forward : forward, fire);
            content = ct;
        }

        /// <summary>Jumps to <paramref name="to"/> without callbacks.</summary>
        internal void GotoSilently(float to)
        {
            float full = FullDuration;
            to = Math.Min(Math.Max(to, 0f), full);
            float d = Math.Max(duration, 0f);
            int k = d <= 0f ? 0 : (int)Math.Min(Math.Floor(to / d), LastCycle);
            float local = d <= 0f ? 0f : Math.Min(Math.Max(to - (float)((double)k * d), 0f), d);
            float target = loopType == LoopType.Yoyo && (k % 2) == 1 ? d - local : local;
            RenderContent(content, 0f, false, false);
            RenderContent(0f, target, true, false);
            content = target;
            currentCycle = k;
            position = to;
            isComplete = !float.IsInfinity(full) && to >= full;
        }

        internal void Kill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
            TweenManager.Invoke(onKill);
        }
    }
}
