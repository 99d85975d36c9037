// Stands in for DOTween's TweenExtensions (DG.Tweening): control, queries and coroutine waits.
namespace DG.Tweening
{
    using System.Collections;
    using DG.Tweening.Core;
    using UnityEngine;

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            t?.Kill();
        }

        // Play state matters to root tweens only (a sequence moves its own); the game plays roots.
        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.isBackwards = false;
            t.isPlaying = !t.isComplete;
        }

        public static void PlayBackwards(this Tween t)
        {
            t.isBackwards = true;
            t.isPlaying = t.position > 0f;
        }

        /// <summary>Sends the tween to a time (over all loops) without callbacks, paused.</summary>
        public static void Goto(this Tween t, float to)
        {
            if (t.active)
            {
                t.GotoSilently(to);
                t.isPlaying = false;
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

        /// <summary>With its loops.</summary>
        public static float Duration(this Tween t)
        {
            return t.FullDuration;
        }

        /// <summary>Of the whole tween with its loops (the game asks it of tweens that end).</summary>
        public static float ElapsedPercentage(this Tween t)
        {
            return t.FullDuration > 0f ? t.position / t.FullDuration : 1f;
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
