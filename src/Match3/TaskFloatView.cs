/*
 * Pooled float that takes the skin of the collected element's color, plays its drop animation at
 * the board position, then flies in a curve into its task view while shrinking, and returns to its
 * pool. Initialize must run before Emit to pick the skin; OnDespawned resets scale and Spine state
 * for reuse.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    [RequireComponent(typeof(SkeletonGraphic))]
    public class TaskFloatView : View, IPoolable<IMemoryPool>
    {
        public class Factory : PlaceholderFactory<TaskFloatView>
        {
        }

        private const string DropAnimationName = "drop";
        private const string MoveAnimationName = "fly";

        private SkeletonGraphic _skeletonGraphic;
        private RectTransform _rectTransform;
        private IMemoryPool _pool;

        private void Awake()
        {
            _skeletonGraphic = GetComponent<SkeletonGraphic>();
            _rectTransform = GetComponent<RectTransform>();
        }

        public void Initialize(ElementColor color)
        {
            // Initialize(true) rebuilds the skeleton, so the new initial skin takes effect on a
            // reused instance.
            _skeletonGraphic.initialSkinName = GetSkinNameByColor(color);
            _skeletonGraphic.Initialize(true);
        }

        private static string GetSkinNameByColor(ElementColor color)
        {
            // Purple maps to the skin named violet; any color not listed throws.
            switch (color)
            {
                case ElementColor.Blue: return "blue";
                case ElementColor.Purple: return "violet";
                case ElementColor.Red: return "red";
                case ElementColor.Turquoise: return "turquoise";
                case ElementColor.Yellow: return "yellow";
                case ElementColor.Green: return "green";
                default: throw new Exception("Unknown element type");
            }
        }

        private IEnumerator EmitRoutine(Vector3 targetPosition, Action onComplete)
        {
            var mainCamera = Camera.main;
            _rectTransform.position = targetPosition;
            var track = _skeletonGraphic.AnimationState.SetAnimation(0, DropAnimationName, false);
            // With delay 0, the looping fly animation is queued to start when drop ends, which is
            // also when the wait below returns.
            _skeletonGraphic.AnimationState.AddAnimation(0, MoveAnimationName, true, 0f);

            yield return new WaitForSpineAnimationComplete(track);

            // The path bends through a point 50 right and 150 up and ends at (-30, 0) in the
            // parent task view; scaling to 0.4 runs alongside over 0.8 s, with InQuad easing on
            // the whole sequence.
            var waypoints = new[]
            {
                _rectTransform.localPosition + new Vector3(50, 150),
                new Vector3(-30, 0),
            };

            var sequence = DOTween.Sequence();
            sequence.Insert(0f, _rectTransform.DOScale(0.4f, 0.8f));
            sequence.Insert(0f, _rectTransform.DOLocalPath(waypoints, 0.8f, PathType.CatmullRom,
                PathMode.Full3D));
            sequence.SetEase(Ease.InQuad);
            yield return sequence.WaitForCompletion();

            // The caller is notified before the float goes back to the pool.
            onComplete();

            _pool.Despawn(this);
        }

        public void Emit(Vector3 targetPosition, Action onComplete)
        {
            StartCoroutine(EmitRoutine(targetPosition, onComplete));
        }

        public void OnSpawned(IMemoryPool pool)
        {
            _pool = pool;
        }

        public void OnDespawned()
        {
            _pool = null;
            StopAllCoroutines();
            _rectTransform.localScale = Vector3.one;
            _skeletonGraphic.AnimationState.ClearTracks();
            _skeletonGraphic.Skeleton.SetToSetupPose();
        }
    }
}
