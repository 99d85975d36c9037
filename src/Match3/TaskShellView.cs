/*
 * Pooled shell that plays its drop animation at the board position, then flies into its task view
 * trailed by a particle system, and returns to its pool once the particles have had time to fade.
 * The particle object is created for each flight and destroyed at its end; OnDespawned restores
 * scale and Spine state.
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
    public class TaskShellView : View, IPoolable<IMemoryPool>
    {
        public class Factory : PlaceholderFactory<TaskShellView>
        {
        }

        private const string DropAnimationName = "drop";
        private const string MoveAnimationName = "fly";

        [SerializeField]
        private ParticleSystem _particleSystemPrefab;

        private SkeletonGraphic _skeletonGraphic;
        private RectTransform _rectTransform;
        private IMemoryPool _pool;

        /// <summary>
        /// Seconds the stopped particles are kept after the shell arrives, before they are
        /// destroyed and the shell is despawned.
        /// </summary>
        [SerializeField]
        private float _particlesDestroyTimeout = 2f;

        private void Awake()
        {
            _skeletonGraphic = GetComponent<SkeletonGraphic>();
            _rectTransform = GetComponent<RectTransform>();
        }

        private IEnumerator EmitRoutine(Vector3 targetPosition, Action onComplete)
        {
            var mainCamera = Camera.main;
            _rectTransform.position = targetPosition;
            var track = _skeletonGraphic.AnimationState.SetAnimation(0, DropAnimationName, false);
            _skeletonGraphic.AnimationState.AddAnimation(0, MoveAnimationName, true, 0f);
            // Drop is followed by fly; the wait below ends when the drop track completes.
            _skeletonGraphic.AnimationState.AddEmptyAnimation(0, 0, 0);

            yield return new WaitForSpineAnimationComplete(track);

            // The system stays at the shell's starting world point, and only its shape offset is
            // moved, so the emitter follows the shell on each tween update.
            var particleSystem = Instantiate(_particleSystemPrefab);
            particleSystem.transform.position = mainCamera.ScreenToWorldPoint(_rectTransform.position);
            // ShapeModule is a struct, but its setters write through to the particle system, so
            // the copy captured by the lambda still moves the emitter.
            var particleSystemShape = particleSystem.shape;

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
            sequence.OnUpdate(() =>
            {
                particleSystemShape.position = mainCamera.ScreenToWorldPoint(_rectTransform.position) -
                                               particleSystem.transform.position; 
            });

            yield return sequence.WaitForCompletion();

            // Zero scale hides the shell while it waits out the particle timeout; Stop ends
            // emission and lets the live particles finish.
            _rectTransform.localScale = Vector3.zero;
            particleSystem.Stop();
            onComplete();

            yield return new WaitForSeconds(_particlesDestroyTimeout);

            Destroy(particleSystem.gameObject);

            // OnDespawned, run on despawn, sets the scale back to 1.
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
