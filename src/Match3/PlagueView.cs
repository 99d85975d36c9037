/*
 * Shows a pooled plague seed with a Spine skeleton and keeps it registered with the shared
 * CommonPlagueView. Initialize sets the skin, places the view one layer above Plague, and
 * registers it. Spawn unregisters the view during the grow animation and registers it again at the
 * showElement event. Removal plays a random destroy animation, unregisters at falldown, calls
 * back, and then disposes. Dispose unregisters and returns the view to the pool saved by
 * OnSpawned, so OnSpawned must run first.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class PlagueView : BaseElementView, IPoolable<IMemoryPool>
    {
        /// <summary>
        /// This is a format string: element.Skin 3 gives the skin "seed_3".
        /// </summary>
        private static readonly string SkinName = "seed_{0}";
        private static readonly string SpawnAnimationName = "spawn";
        private static readonly string[] DestroyAnimationNames = {"destroy", "destroy2", "destroy3"};

        private const string StartFalldownEventName = "startFalldown";
        private const string ShowElementEventName = "showElement";

        private const string SpawnSoundId = "plague_grow";
        private const string ClickSoundId = "plague_click";
        private const string DestroySoundId = "plague_destroy";

        [Inject] private IAudioPlayer _audioPlayer;
        [Inject] private CommonPlagueView _commonPlagueView;
        
        [SerializeField] private SkeletonAnimation
            _skeletonAnimation;

        [SerializeField] private Renderer _renderer;

        private IMemoryPool _pool;

        public override float Alpha
        {
            get => _skeletonAnimation.Skeleton.A;
            set => _skeletonAnimation.Skeleton.A = value;
        }

        public override int Layer
        {
            get => _renderer.sortingOrder;
            set => _renderer.sortingOrder = value;
        }

        public void Initialize(Plague element)
        {
            // The skin is set on the existing skeleton by name, with no rebuild.
            _skeletonAnimation.skeleton.SetSkin(string.Format(SkinName, element.Skin));

            Layer = FieldViewUtils.Layers.Plague + 1;

            _commonPlagueView.Register(this);
        }

        private IEnumerator SpawnElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(SpawnSoundId, false);

            // The view stays out of CommonPlagueView for the first part of the spawn animation and
            // is registered again at the showElement event.
            _commonPlagueView.Unregister(this);

            var track = _skeletonAnimation.state.SetAnimation(0, SpawnAnimationName, false);
            // The waiters are built before the first yield, so neither the event nor the
            // completion is missed.
            var waitForShowElementEvent = new WaitForSpineEvent(_skeletonAnimation.state, ShowElementEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

            yield return waitForShowElementEvent;

            _commonPlagueView.Register(this);

            yield return waitForAnimationComplete;

            onComplete.Invoke();
        }

        public override void SpawnElement(Action onComplete)
        {
            StartCoroutine(SpawnElementRoutine(onComplete));
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(DestroySoundId, false);

            Layer = FieldViewUtils.Layers.Animation;

            // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2 and
            // each of the three names can be picked.
            var destroyAnimationName = DestroyAnimationNames[UnityEngine.Random.Range(0, DestroyAnimationNames.Length)];
            var track = _skeletonAnimation.AnimationState.SetAnimation(0, destroyAnimationName, false);

            var waitForStartFalldownEvent =
                new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

            yield return waitForStartFalldownEvent;
            // The view leaves the shared view at falldown, before the caller's callback runs.
            _commonPlagueView.Unregister(this);
            onComplete();
            yield return waitForAnimationComplete;
            // The disposal waits for the whole destroy animation, even though the callback already
            // fired.
            Dispose();
        }

        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void Touch()
        {
            _audioPlayer.Play(ClickSoundId, false);
        }

        public override void Dispose()
        {
            _commonPlagueView.Unregister(this);

            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool)
        {
            _pool = pool;
        }

        public void OnDespawned()
        {
            _pool = null;
            // This cancels any spawn or remove routine still running, so its callbacks never reach
            // a reused instance.
            StopAllCoroutines();
            transform.localScale = Vector3.one;
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }

        public new class Factory : PlaceholderFactory<PlagueView>
        {
        }
    }
}
