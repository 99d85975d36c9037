/*
 * Pooled treasure chest that drops at a board position, then arcs into its task view while
 * shrinking, plays a collected sound and returns to its pool. Emit starts the sequence, OnSpawned
 * stores the pool used at the end, and OnDespawned resets scale and Spine state so the next spawn
 * starts from the setup pose.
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
    public class TaskChestView : View, IPoolable<IMemoryPool>
    {
        public class Factory : PlaceholderFactory<TaskChestView>
        {
        }

        private const string DropAnimationName = "drop";
        private const string StartMovingEventName = "move";
        private const string CollectedSoundId = "treasure_collected";
        /// <summary>
        /// Static, so one lock gates the collected sound across all chest instances rather than per
        /// chest.
        /// </summary>
        private static TimeLock _collectedSoundLock = new TimeLock(0.05f);

        [Inject]
        private IAudioPlayer _audioPlayer;

        private SkeletonGraphic _skeletonGraphic;
        private RectTransform _rectTransform;
        private IMemoryPool _pool;

        private void Awake()
        {
            _skeletonGraphic = GetComponent<SkeletonGraphic>();
            _rectTransform = GetComponent<RectTransform>();
        }

        private void PlayCollectedSound()
        {
            if (_collectedSoundLock.Signal())
            {
                _audioPlayer.Play(CollectedSoundId, false);
            }
        }

        private IEnumerator EmitRoutine(Vector3 targetPosition, Action onComplete)
        {
            _rectTransform.position = targetPosition;
            _skeletonGraphic.AnimationState.SetAnimation(0, DropAnimationName, false);
            // Apply poses the skeleton at the start of the drop right away instead of on the next
            // update.
            _skeletonGraphic.AnimationState.Apply(_skeletonGraphic.Skeleton);

            yield return new WaitForSpineEvent(_skeletonGraphic.AnimationState, StartMovingEventName);

            // The curve bends through a point 50 right and 250 up from the drop spot and ends at
            // (-30, 0) in the parent task view; scale and path run together over 0.8 s.
            var waypoints = new[]
            {
                _rectTransform.localPosition + new Vector3(50, 250), 
                new Vector3(-30, 0), 
            };

            var sequence = DOTween.Sequence();
            sequence.Insert(0f, _rectTransform.DOScale(0.4f, 0.8f));
            sequence.Insert(0f,_rectTransform.DOLocalPath(waypoints, 0.8f, PathType.CatmullRom, PathMode.Full3D));
            sequence.SetEase(Ease.InQuad);

            // The sequence is already playing, so the sound fires 0.7 s in, just before the 0.8 s
            // flight ends.
            yield return new WaitForSeconds(0.7f);
            PlayCollectedSound();

            yield return sequence.WaitForCompletion();

            // The caller is notified before the chest goes back to the pool.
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
