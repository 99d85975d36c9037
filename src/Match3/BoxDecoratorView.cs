/*
 * Shows a box decorator as one of five leveled Spine skeletons and plays its click and destroy
 * sounds. Initialize picks the skeleton asset by level. For levels above 1 it also picks one of
 * two skins at random, and it places the box on the Base layer. RemoveElement runs a coroutine
 * that plays a randomly chosen destroy clip on the animation layer. The coroutine calls back when
 * the clip completes and then disposes the view.
 */
using System;
using System.Collections;

using DG.Tweening;

using Spine.Unity;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class BoxDecoratorView : BaseDecoratorView
    {
        public new class Factory : PlaceholderFactory<BoxDecoratorView>
        {
        }

        private const string ClickSoundId = "box_click";
        private const string DestroySoundId = "box_destroy";

        private static readonly string[] DestroyAnimationNames = new string[] { "destroy", "destroy2" };

        [Inject]
        private IAudioPlayer _audioPlayer;

        [SerializeField]
        private SkeletonDataAsset _boxSkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _box2SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _box3SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _box4SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _box5SkeletonDataAsset = null;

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
        /// <param name="element">Instance of BoxDecorator</param>
        public void Initialize(BoxDecorator element)
        {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            // Range(0f, 1f) > 0.5 splits roughly evenly between the box and box2 skins. Level 1
            // keeps whatever skin is already set on the component.
            if (element.Level > 1)
                _skeletonAnimation.initialSkinName = UnityEngine.Random.Range(0f, 1f) > 0.5f ? "box" : "box2";
            // Must follow the asset and skin assignments, because Initialize(true) rebuilds the
            // skeleton from them.
            _skeletonAnimation.Initialize(true);

            Layer = FieldViewUtils.Layers.Base;
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
        {
            // Levels 1 to 5 each have an asset; any other level throws.
            switch (level)
            {
                case 1:
                    return _boxSkeletonDataAsset;
                case 2:
                    return _box2SkeletonDataAsset;
                case 3:
                    return _box3SkeletonDataAsset;
                case 4:
                    return _box4SkeletonDataAsset;
                case 5:
                    return _box5SkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
        }

        /// <summary>
        /// Remove element
        /// </summary>
        /// <param name="onComplete">Callback on visuals end</param>
        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(DestroySoundId, false);
            // The box rises to the animation layer for its whole destroy clip.
            Layer = FieldViewUtils.Layers.Animation;
            // The integer Range excludes its upper bound, so the index is 0 or 1 and either
            // destroy clip can play.
            var destroyAnimationName = DestroyAnimationNames[UnityEngine.Random.Range(0, DestroyAnimationNames.Length)];
            var track = _skeletonAnimation.state.SetAnimation(0, destroyAnimationName, false);
            yield return new WaitForSpineAnimationComplete(track);
            // The caller is released only after the whole destroy clip has finished, not at a
            // falldown event.
            onComplete();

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
    }
}
