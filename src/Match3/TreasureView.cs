/*
 * Spine view for a treasure chest at one of three dirt levels. Initialize chooses the skeleton
 * data by level and the skin by skin ID, places the chest one above the Dirt layer and registers
 * it with the shared CommonDirtView. Removal unregisters at the falldown event and reports
 * completion, then disposes once the animation ends. Dispose also unregisters before the base
 * disposal.
 */
using System;
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class TreasureView : BaseElementView {
        private const string DestroyAnimationName = "destroy";

        private const string StartFalldownEventName = "startFalldown";

        private const string ClickSoundId = "dirt_click";
        
        private const string DestroySoundId = "treasure_destroy";
        
        [Inject] private IAudioPlayer _audioPlayer;

        /// <summary>
        /// An injected shared view that this chest joins in Initialize and leaves on removal or
        /// disposal.
        /// </summary>
        [Inject] private CommonDirtView _commonDirtView;
        
        [SerializeField] private SkeletonDataAsset _dirtSkeletonDataAsset;

        [SerializeField] private SkeletonDataAsset _dirt2SkeletonDataAsset;
        
        [SerializeField] private SkeletonDataAsset _dirt3SkeletonDataAsset;

        [SerializeField] private SkeletonAnimation _skeletonAnimation;

        [SerializeField] private Renderer _renderer;
        
        public override float Alpha {
            get { return _skeletonAnimation.Skeleton.A; }
            set { _skeletonAnimation.Skeleton.A = value; }
        }

        public override int Layer {
            get { return _renderer.sortingOrder; }
            set { _renderer.sortingOrder = value; }
        }

        public void Initialize(Treasure element) {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            _skeletonAnimation.initialSkinName = GetSkinNameBySkinID(element.Skin);
            // The data asset and the initial skin are both set before the rebuild with overwrite,
            // so the new skeleton starts with the chosen skin.
            _skeletonAnimation.Initialize(true);
            // One above Dirt, so the chest draws over the dirt layer.
            Layer = FieldViewUtils.Layers.Dirt + 1;
            _commonDirtView.Register(this);
        }

        private static string GetSkinNameBySkinID(int skin) {
            // Skin 1 is plain "chest", and any other value gets a suffix; for example, 3 gives
            // "chest3".
            return skin == 1 ? "chest" : string.Format("chest{0}", skin);
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level) {
            switch (level) {
                case 1: return _dirtSkeletonDataAsset;

                case 2: return _dirt2SkeletonDataAsset;

                case 3: return _dirt3SkeletonDataAsset;

                // Levels outside 1 to 3 throw.
                default: throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete) {
            _audioPlayer.Play(DestroySoundId);
            Layer = FieldViewUtils.Layers.Animation;
            TrackEntry track = _skeletonAnimation.AnimationState.SetAnimation(0, DestroyAnimationName, false);
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            yield return waitForStartFalldownEvent;
            // The chest leaves the shared dirt view at falldown, ahead of onComplete.
            _commonDirtView.Unregister(this);
            onComplete();
            yield return waitForAnimationComplete;
            Dispose();
        }

        public override void RemoveElement(Action onComplete) {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void Touch() {
            _audioPlayer.Play(ClickSoundId);
        }
        
        public override void Dispose() {
            _commonDirtView.Unregister(this);
            base.Dispose();
        }
        
        public class Factory : PlaceholderFactory<TreasureView> { }
    }
}
