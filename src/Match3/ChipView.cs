/*
 * Shows a colored chip as a Spine skeleton and plays its destroy, sun, blink and selection
 * animations. Initialize picks one of two skeleton assets and a skin from the chip's color, then
 * places the chip on the Base layer. Removal calls back at the falldown event and despawns once
 * the destroy clip ends. Instances are pooled: OnSpawned keeps the pool for Dispose. OnDespawned
 * stops routines and resets scale, tracks and pose for reuse.
 */
using System;
using System.Collections;

using DG.Tweening;

using Spine;
using Spine.Unity;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class ChipView : BaseElementView, IPoolable<IMemoryPool>
    {
        public new class Factory : PlaceholderFactory<ChipView>
        {
        }

        protected const string DestroyAnimationName = "destroy";
        protected const string SunDestroyStartAnimationName = "sun_destroy_start";
        protected const string SunDestroyMiddleAnimationName = "sun_destroy_middle";
        protected const string BlinkAnimationName = "nomoves";
        protected const string SelectAnimationName = "select";
        protected const string StartFalldownEventName = "startFalldown";

        [SerializeField]
        protected SkeletonAnimation SkeletonAnimation = null;

        [SerializeField]
        private SkeletonDataAsset _leafChipSkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _splashChipSkeletonDataAsset = null;

        [SerializeField]
        private ParticleSystem _particleSystem = null;

        [SerializeField]
        private Renderer _renderer = null;

        [SerializeField]
        private Renderer _particleSystemRenderer = null;

        /// <summary>
        /// Set in OnSpawned and cleared in OnDespawned; Dispose needs it set.
        /// </summary>
        private IMemoryPool _pool; // Used for despawn

        /// <summary>
        /// Gets or sets sprite alpha
        /// </summary>
        public override float Alpha
        {
            get
            {
                return SkeletonAnimation.Skeleton.A;
            }
            set
            {
                SkeletonAnimation.Skeleton.A = value;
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
                // Particles always sort one below the skeleton, so Layer = 5 puts them at 4,
                // behind the chip.
                _particleSystemRenderer.sortingOrder = value - 1;
            }
        }

        public void Initialize(Chip element)
        {
            SkeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByElement(element);
            // Skin and asset both come from the color and must be set before Initialize(true)
            // rebuilds the skeleton.
            SkeletonAnimation.initialSkinName = GetSkinNameByElement(element);
            SkeletonAnimation.Initialize(true);

            Layer = FieldViewUtils.Layers.Base;
        }

        private static string GetSkinNameByElement(Chip element)
        {
            // Each of the six colors maps to its own skin; any other value throws.
            switch (element.Color)
            {
                case ElementColor.Blue:
                    return "blueberry";
                case ElementColor.Purple:
                    return "blackberry";
                case ElementColor.Red:
                    return "cherry";
                case ElementColor.Turquoise:
                    return "drop";
                case ElementColor.Yellow:
                    return "flower";
                case ElementColor.Green:
                    return "mint";
                default:
                    throw new Exception("Unknown element type");
            }
        }

        private SkeletonDataAsset GetSkeletonDataAssetByElement(Chip element)
        {
            // Purple, Blue, Red and Turquoise share the splash skeleton, while Yellow and Green
            // use the leaf one. Each color's skin name must therefore exist in the asset that
            // color selects.
            switch (element.Color)
            {
                case ElementColor.Purple:
                case ElementColor.Blue:
                case ElementColor.Red:
                case ElementColor.Turquoise:
                    return _splashChipSkeletonDataAsset;
                case ElementColor.Yellow:
                case ElementColor.Green:
                    return _leafChipSkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            var track = SkeletonAnimation.state.SetAnimation(0, DestroyAnimationName, false);
            // Both waiters are built right after the clip starts, so they are subscribed before
            // the falldown event or completion can fire.
            var waitForStartFalldownEvent = new WaitForSpineEvent(SkeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            yield return waitForStartFalldownEvent;
            // The caller is released at the falldown event, while the destroy clip is still
            // playing.
            onComplete();
            yield return waitForAnimationComplete;

            // Despawns through the pool, whose OnDespawned stops this coroutine.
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

        public override void SunExcite()
        {
            SkeletonAnimation.state.SetAnimation(0, SunDestroyStartAnimationName, false);
            // The middle clip is queued to loop as soon as the start clip finishes, and the
            // particles play alongside it.
            SkeletonAnimation.state.AddAnimation(0, SunDestroyMiddleAnimationName, true, 0f);
            _particleSystem.Play();
        }

        public override void CancelSunExcite()
        {
            // Clearing track 0 and resetting the pose leaves the chip static, with no clip
            // restarted.
            SkeletonAnimation.state.ClearTrack(0);
            SkeletonAnimation.skeleton.SetToSetupPose();
            _particleSystem.Stop();
        }

        public override void Blink()
        {
            // Track 1 layers the blink over whatever plays on track 0 instead of replacing it.
            SkeletonAnimation.state.SetAnimation(1, BlinkAnimationName, false);
        }

        public override void Select()
        {
            // Select loops on track 0, so it replaces a running sun animation there.
            SkeletonAnimation.state.SetAnimation(0, SelectAnimationName, true);
        }

        public override void CancelSelection()
        {
            // As with CancelSunExcite, the chip is left in its setup pose with track 0 empty.
            SkeletonAnimation.state.ClearTrack(0);
            SkeletonAnimation.skeleton.SetToSetupPose();
        }

        /// <summary>
        /// Dispose element view, despawn this element
        /// </summary>
        public override void Dispose()
        {
            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool)
        {
            _pool = pool;
        }

        public virtual void OnDespawned()
        {
            _pool = null;
            StopAllCoroutines();
            // Scale is restored to one, so a reused instance does not keep a scale set while it
            // was in use.
            transform.localScale = Vector3.one;
            SkeletonAnimation.state.ClearTracks();
            SkeletonAnimation.skeleton.SetToSetupPose();
        }
    }
}
