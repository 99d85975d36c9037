/*
 * Shows a dirt decorator as one of three leveled Spine skeletons, with a skin that depends on the
 * element it covers. Initialize picks the asset and skin, places the view one above the Dirt layer
 * and registers it with the shared CommonDirtView. RemoveElement plays the destroy clip on the
 * animation layer. At the falldown event it unregisters and calls back, and it disposes the view
 * when the clip ends. Dispose also unregisters before handing on to the base.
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
    public class DirtDecoratorView : BaseDecoratorView
    {
        public new class Factory : PlaceholderFactory<DirtDecoratorView>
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
        public void Initialize(DirtDecorator element)
        {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            // The skin depends on the covered element as well as on the level and skin number.
            _skeletonAnimation.initialSkinName = GetSkinName(element.Skin, element.Level, element.Element);
            _skeletonAnimation.Initialize(true);
            Layer = FieldViewUtils.Layers.Dirt + 1;

            // This registration is undone in RemoveElementRoutine and again in Dispose.
            _commonDirtView.Register(this);
        }

        private static string GetSkinName(int skin, int level, IElement element)
        {
            // Covered bombs, suns and trash get their own skins regardless of dirt level; a level
            // 3 bomb gives bomb3.
            if (element is Bomb bomb)
            {
                return $"bomb{bomb.Level}";
            }
            else if (element is Sun)
            {
                return "sun";
            }
            else if (element is Trash)
            {
                return "trash";
            }

            // Otherwise level 1 always uses default. Higher levels use dirt for skin 1 and dirtN
            // for any other skin, so skin 2 gives dirt2.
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
            // Built before the first yield, so the waiter is subscribed before the falldown event
            // fires.
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

            yield return waitForStartFalldownEvent;

            // The shared dirt view drops this view before onComplete runs, while the destroy clip
            // is still playing.
            _commonDirtView.Unregister(this);
            onComplete();
            yield return waitForAnimationComplete;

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
        /// Dispose element view, unregister and dispose this element
        /// </summary>
        public override void Dispose()
        {
            // Unregistering here also covers a view that is disposed without going through
            // removal.
            _commonDirtView.Unregister(this);
            base.Dispose();
        }
    }
}
