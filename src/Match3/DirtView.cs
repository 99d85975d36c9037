/*
 * Shows a dirt element as one of three leveled Spine skeletons and keeps it registered with the
 * shared CommonDirtView while it exists. Initialize chooses the asset and skin from the level and
 * skin number, registers the view and puts it one above the Dirt layer. RemoveElement plays the
 * destroy clip on the animation layer. At the falldown event it unregisters and calls back, and it
 * disposes the view when the clip ends. Dispose destroys the game object through BaseElementView,
 * so this view is not pooled.
 */
using System;
using System.Collections;

using DG.Tweening;

using Spine.Unity;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    /// <summary>
    /// Views implementation of Dirt
    /// </summary>
    public class DirtView : BaseElementView
    {
        public new class Factory : PlaceholderFactory<DirtView>
        {
        }

        private const string DestroyAnimationName = "destroy";
        private const string StartFalldownEventName = "startFalldown";

        private const string ClickSoundId = "dirt_click";
        private const string DestroySoundId = "dirt_destroy";

        [Inject]
        private IAudioPlayer _audioPlayer;

        [Inject]
        private CommonDirtView _commonDirtView;

        [SerializeField]
        private SkeletonDataAsset _dirtSkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _dirt2SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _dirt3SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonAnimation _skeletonAnimation = null;

        [SerializeField]
        private Renderer _renderer = null;

        /// <summary>
        /// Gets or sets sprite alpha
        /// </summary>
        public override float Alpha
        {
            get
            {
                return _skeletonAnimation.Skeleton.A;
            }
            set
            {
                _skeletonAnimation.Skeleton.A = value;
            }
        }

        /// <summary>
        /// Gets or sets order in layer
        /// </summary>
        public override int Layer
        {
            get
            {
                return _renderer.sortingOrder;
            }
            set
            {
                _renderer.sortingOrder = value;
            }
        }

        /// <summary>
        /// Initialize from prefab
        /// </summary>
        /// <param name="element">Instance of Dirt</param>
        public void Initialize(Dirt element)
        {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            _skeletonAnimation.initialSkinName = GetSkinName(element.Level, element.Skin);
            // Rebuilds the skeleton from the asset and skin just assigned, so those two
            // assignments must come first.
            _skeletonAnimation.Initialize(true);

            // This registration is undone in RemoveElementRoutine and in Dispose.
            _commonDirtView.Register(this);
            Layer = FieldViewUtils.Layers.Dirt + 1;
        }

        private static string GetSkinName(int level, int skin)
        {
            // Level 1 always uses default. Higher levels use dirt for skin 1 and dirtN otherwise,
            // so level 2 with skin 3 gives dirt3.
            return level == 1 ? "default" : (skin == 1 ? "dirt" : $"dirt{skin}");
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
        {
            // Levels 1 to 3 each have an asset; any other level throws.
            switch (level)
            {
                case 1:
                    return _dirtSkeletonDataAsset;
                case 2:
                    return _dirt2SkeletonDataAsset;
                case 3:
                    return _dirt3SkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(DestroySoundId, false);

            Layer = FieldViewUtils.Layers.Animation;
            var track = _skeletonAnimation.AnimationState.SetAnimation(0, DestroyAnimationName, false);
            // Both waiters are created right after the clip starts, so neither misses its event.
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

            yield return waitForStartFalldownEvent;

            // The shared dirt view drops this view before onComplete runs, while the destroy clip
            // is still playing.
            _commonDirtView.Unregister(this);
            onComplete();
            yield return waitForAnimationComplete;

            // Dispose destroys the game object, which ends this coroutine.
            Dispose();
        }

        /// <summary>
        /// Remove element
        /// </summary>
        /// <param name="onComplete">Callback on visuals end</param>
        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        /// <summary>
        /// Touch visuals impact
        /// </summary>
        public override void Touch()
        {
            _audioPlayer.Play(ClickSoundId, false);
        }

        /// <summary>
        /// Dispose element view, unregister and destroy this element
        /// </summary>
        public override void Dispose()
        {
            _commonDirtView.Unregister(this);
            // Unregistering first drops the view from the shared dirt view before BaseElementView
            // destroys its game object.
            base.Dispose();
        }
    }
}
