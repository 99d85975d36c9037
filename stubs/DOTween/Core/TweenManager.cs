// Stands in for DOTween's TweenManager (internal): the root tweens, moved on the engine's frame loop.
namespace DG.Tweening.Core
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.StandIn;

    internal static class TweenManager
    {
        private static readonly List<Tween> Roots = new List<Tween>();
        private static DOTweenComponent _runner;

        /// <summary>
        /// Tweens advance on the engine's frame loop, right after the Update messages; the engine's
        /// Reset drops them (no callbacks), as it destroys the world they animate.
        /// </summary>
        static TweenManager()
        {
            Engine.Updated += () => Update(Time.deltaTime);
            Engine.WasReset += Drop;
        }

        /// <summary>
        /// The hidden MonoBehaviour that runs WaitForCompletion/WaitForRewind coroutines, created on
        /// first use and again after it was destroyed.
        /// </summary>
        internal static DOTweenComponent Runner
        {
            get
            {
                if (_runner == null)
                {
                    var go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _runner = go.AddComponent<DOTweenComponent>();
                }
                return _runner;
            }
        }

        private static void Drop()
        {
            foreach (Tween t in Roots)
            {
                t.active = false;
                t.isPlaying = false;
            }
            Roots.Clear();
            _runner = null;
        }

        internal static void Add(Tween t)
        {
            Roots.Add(t);
        }

        internal static void Remove(Tween t)
        {
            Roots.Remove(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in Roots.ToArray())
            {
                if (!t.active || !t.isPlaying)
                {
                    continue;
                }
                if (t.IsTargetGone)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Advance(deltaTime * t.timeScale);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (t.active && t.targetLost)
                {
                    t.Kill();
                }
            }
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
