// Stands in for DOTween's TweenExtensions (DG.Tweening): control, queries and coroutine waits.
namespace DG.Tweening
{
    using System.Collections;
    using DG.Tweening.Core;
    using UnityEngine;

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && t.parent == null && !float.IsInfinity(t.FullDuration))
            {
                t.MoveTo(t.FullDuration, true, true);
            }
            t.Kill();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (!t.active || t.parent != null)
            {
                return;
            }
            t.isBackwards = false;
            t.isPlaying = !t.isComplete;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!t.active || t.parent != null)
            {
                return;
            }
            t.isBackwards = true;
            t.isPlaying = t.position > 0f;
        }

        /// <summary>Sends the tween to a time (over all loops) without callbacks; it stays paused unless andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!t.active)
            {
                return;
            }
            t.GotoSilently(to);
            if (t.parent == null)
            {
                t.isPlaying = andPlay;
            }
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsBackwards(this Tween t)
        {
            return t.isBackwards;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (includeLoops && !float.IsInfinity(t.FullDuration))
            {
                return t.FullDuration > 0f ? t.position / t.FullDuration : 1f;
            }
            if (t.duration <= 0f)
            {
                return 1f;
            }
            float local = t.position - t.currentCycle * t.duration;
            return System.Math.Min(System.Math.Max(local / t.duration, 0f), 1f);
        }

        /// <summary>A coroutine that ends when the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return TweenManager.Runner.StartCoroutine(WaitForCompletionRoutine(t));
        }

        /// <summary>A coroutine that ends when the tween is back at its start or is killed.</summary>
        public static YieldInstruction WaitForRewind(this Tween t)
        {
            return TweenManager.Runner.StartCoroutine(WaitForRewindRoutine(t));
        }

        private static IEnumerator WaitForCompletionRoutine(Tween t)
        {
            while (t.active && !t.isComplete)
            {
                yield return null;
            }
        }

        private static IEnumerator WaitForRewindRoutine(Tween t)
        {
            while (t.active && t.position > 0f)
            {
                yield return null;
            }
        }
    }
}
