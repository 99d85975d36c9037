/*
 * Pooled Spine view for a trash element with three levels. Initialize swaps in the skeleton data
 * for the element's level and rebuilds the skeleton. Removal plays a random destroy animation and
 * reports completion at its startFalldown event, then returns the view to the pool when the
 * animation ends. Touch only plays a click sound.
 */
using System;
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace ObroMex.Match3 {
    public class TrashView : BaseElementView, IPoolable<IMemoryPool> {
        private const string StartFalldownEventName = "startFalldown";

        private const string ClickSoundId = "trash_click_select";
        
        private const string DestroySoundId = "trash_destroy";
        
        [Inject] private IAudioPlayer _audioPlayer;
        
        private static readonly string[] DestroyAnimationNames = {
            "destroy",
            "destroy2",
            "destroy3"
        };

        /// <summary>
        /// There is one skeleton asset per level: GetSkeletonDataAssetByLevel maps levels 1, 2 and
        /// 3 to these three fields in order.
        /// </summary>
        [SerializeField] private SkeletonDataAsset _trashSkeletonDataAsset;

        [SerializeField] private SkeletonDataAsset _trash2SkeletonDataAsset;
        
        [SerializeField] private SkeletonDataAsset _trash3SkeletonDataAsset;

        [SerializeField] private SkeletonAnimation _skeletonAnimation;

        [SerializeField] private Renderer _renderer;

        private IMemoryPool _pool;

        public override float Alpha {
            get { return _skeletonAnimation.Skeleton.A; }
            set { _skeletonAnimation.Skeleton.A = value; }
        }

        public override int Layer {
            get { return _renderer.sortingOrder; }
            set { _renderer.sortingOrder = value; }
        }

        public void Initialize(Trash element) {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            // Rebuilds the skeleton with overwrite from the newly assigned asset, since a pooled
            // instance may have held another level's data before.
            _skeletonAnimation.Initialize(true);
            Layer = FieldViewUtils.Layers.Base;
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level) {
            switch (level) {
                case 1: return _trashSkeletonDataAsset;

                case 2: return _trash2SkeletonDataAsset;

                case 3: return _trash3SkeletonDataAsset;

                // Levels other than 1 to 3 throw, so Initialize fails for them.
                default: throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete) {
            _audioPlayer.Play(DestroySoundId);
            Layer = FieldViewUtils.Layers.Animation;
            // Random.Range over ints excludes the upper bound, so one of the three names is
            // picked.
            var destroyAnimationName = DestroyAnimationNames[Random.Range(0, DestroyAnimationNames.Length)];
            TrackEntry track = _skeletonAnimation.AnimationState.SetAnimation(0, destroyAnimationName, false);
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            // onComplete runs at startFalldown, before the animation ends. The view stays on the
            // Animation layer until the animation completes, then goes back to the pool.
            yield return waitForStartFalldownEvent;
            onComplete();
            yield return waitForAnimationComplete;
            Dispose();
        }

        public override void RemoveElement(Action onComplete) {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void Dispose() {
            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool) {
            _pool = pool;
        }

        public void OnDespawned() {
            _pool = null;
            // Stops any running removal so it cannot call back or despawn again on a reused
            // instance, then clears the tracks and the pose.
            StopAllCoroutines();
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }

        public override void Touch() {
            _audioPlayer.Play(ClickSoundId);
        }

        public class Factory : PlaceholderFactory<TrashView> { }
    }
}
