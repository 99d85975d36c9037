/*
 * Drives the visuals of a bomb element, using one of four leveled Spine skeletons chosen at
 * Initialize. Spawning plays a spawn clip. Unless the bomb is decorated, spawning also raises it
 * to the animation layer and queues a looping idle. Removal plays the destroy clip and emits glow
 * views wave by wave over the field slots the blast reaches, reporting each wave through a
 * callback. It signals completion at the falldown event and despawns when the clip ends. Instances
 * come from a memory pool: OnSpawned keeps the pool, and OnDespawned stops coroutines and resets
 * the skeleton.
 */
using System;
using System.Collections;
using System.Linq;

using Spine;
using Spine.Unity;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class BombView : BaseElementView, IPoolable<IMemoryPool>
    {
        public new class Factory : PlaceholderFactory<BombView>
        {
        }

        private const string IdleAnimationName = "idle";
        private const string SpawnAnimationName = "spawn";
        private const string DestroyAnimationName = "destroy";
        private const string HighlightAnimationName = "nomoves";
        private const string StartFalldownEventName = "startFalldown";
        private const string ExplodeEventName = "explode";

        private const string SpawnSoundId = "bomb_spawn";
        /// <summary>
        /// Formatted with the bomb level, so a level 2 bomb plays bomb2_explode.
        /// </summary>
        private const string ExplodeSoundId = "bomb{0}_explode";

        [Inject]
        private BombGlowView.Factory _bombGlowViewFactory;

        [Inject]
        private IAudioPlayer _audioPlayer;

        [SerializeField]
        private SkeletonDataAsset _bombSkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _bomb2SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _bomb3SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonDataAsset _bomb4SkeletonDataAsset = null;

        [SerializeField]
        private SkeletonAnimation _skeletonAnimation = null;

        [SerializeField]
        private Renderer _renderer = null;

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
        /// <param name="element">Instance of Bomb</param>
        public void Initialize(Bomb element)
        {
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByElement(element);
            // Initialize(true) rebuilds the skeleton from the asset just assigned, so it must
            // follow that assignment.
            _skeletonAnimation.Initialize(true);
            // A resting bomb sits one layer above Base.
            Layer = FieldViewUtils.Layers.Base + 1;
        }

        /// <summary>
        /// Initialize view before update
        /// </summary>
        public override void Install()
        {
            // A decorated bomb is left without the looping idle clip.
            if (!Decorated)
                _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
        }

        private IEnumerator SpawnElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(SpawnSoundId, false);

            // Only undecorated bombs rise to the animation layer while spawning, and they return
            // to Base + 1 once the clip completes.
            if (!Decorated)
                Layer = FieldViewUtils.Layers.Animation;

            var track = _skeletonAnimation.state.SetAnimation(0, SpawnAnimationName, false);
            // Idle is queued behind spawn on track 0 with zero delay, so it starts as soon as
            // spawn ends.
            if (!Decorated)
                _skeletonAnimation.state.AddAnimation(0, IdleAnimationName, true, 0);
            // Poses the skeleton on the spawn clip before the first yield.
            _skeletonAnimation.state.Apply(_skeletonAnimation.skeleton);
            yield return new WaitForSpineAnimationComplete(track);

            if (!Decorated)
                Layer = FieldViewUtils.Layers.Base + 1;

            onComplete();
        }

        /// <summary>
        /// Play spawn animation
        /// </summary>
        public override void SpawnElement(Action onComplete)
        {
            StartCoroutine(SpawnElementRoutine(onComplete));
        }

        private IEnumerator RemoveBombElementRoutine(Bomb element, Vector2Int[] slots, Action<int> onWaveExplode, Action onComplete)
        {
            _audioPlayer.Play(string.Format(ExplodeSoundId, element.Level), false);

            // The exploding bomb stays on the animation layer until the falldown event.
            Layer = FieldViewUtils.Layers.Animation;
            var track = _skeletonAnimation.state.SetAnimation(0, DestroyAnimationName, false);

            // All three waiters are built before the first yield, so each subscribes to the
            // animation state before the event or completion it watches can fire.
            var waitForExplodeEvent = new WaitForSpineEventsChain(_skeletonAnimation.state, ExplodeEventName);
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);

            // Each pass handles one ring of the blast, from radius 0 outwards, up to the wave
            // count the bomb reports.
            for (int radius = 0; radius < element.GetNumberOfWaves(); radius++)
            {
                // Waves holds flat x, y offset pairs that are read two at a time. For a bomb at
                // (3, 4), the pair (1, 0) names slot (4, 4).
                var coords = Bomb.Waves[radius];

                for (int i = 0; i < coords.Length; i += 2)
                {
                    var position = element.Slot.Position + new Vector2Int(coords[i], coords[i + 1]);

                    // A glow appears only where the offset lands on a position in the slots array
                    // the caller passed.
                    if (slots.Contains(position))
                    {
                        var bombGlowView = _bombGlowViewFactory.Create();
                        // The glow is parented to the bomb's parent, not the bomb, so it outlives
                        // the bomb's despawn and shares its local coordinate space.
                        bombGlowView.transform.SetParent(transform.parent);
                        bombGlowView.transform.localPosition = FieldViewUtils.ToWorldCoords(position);
                        bombGlowView.Initialize(FieldViewUtils.Layers.Underworld);
                        bombGlowView.Emit();
                    }
                }

                // The wave callback runs with the current radius only after the chain waiter
                // resumes the coroutine.
                yield return waitForExplodeEvent;
                onWaveExplode(radius);
            }

            waitForExplodeEvent.Clear();

            // At the falldown event the bomb drops to the underworld layer, and onComplete fires
            // while the destroy clip is still playing.
            yield return waitForStartFalldownEvent;
            Layer = FieldViewUtils.Layers.Underworld;
            onComplete();
            yield return waitForAnimationComplete;

            // Despawning runs OnDespawned, which stops all coroutines including this one, so
            // nothing may follow this call.
            Dispose();
        }

        /// <summary>
        /// Play remove animation
        /// </summary>
        public void RemoveBombElement(Bomb element, Vector2Int[] slots, Action<int> onWaveExplode, Action onComplete)
        {
            StartCoroutine(RemoveBombElementRoutine(element, slots, onWaveExplode, onComplete));
        }

        /// <summary>
        /// Select this element on field
        /// </summary>
        public override void Select()
        {
            // Doubles playback speed on every track while selected; CancelSelection restores a
            // speed of 1.
            _skeletonAnimation.state.TimeScale = 2f;
        }

        /// <summary>
        /// Cancel selection
        /// </summary>
        public override void CancelSelection()
        {
            _skeletonAnimation.state.TimeScale = 1f;
        }

        /// <summary>
        /// Highlight animation
        /// </summary>
        public override void Highlight()
        {
            // Resetting to the setup pose first keeps bones keyed by the previous clip from
            // holding their last values.
            _skeletonAnimation.skeleton.SetToSetupPose();
            _skeletonAnimation.state.SetAnimation(0, HighlightAnimationName, true);
        }

        /// <summary>
        /// Cancel highlight animation
        /// </summary>
        public override void CancelHighlight()
        {
            _skeletonAnimation.skeleton.SetToSetupPose();
            _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
        }

        private SkeletonDataAsset GetSkeletonDataAssetByElement(Bomb element)
        {
            // Levels 1 to 4 each map to their own skeleton asset; any other level throws.
            switch (element.Level)
            {
                case 1:
                    return _bombSkeletonDataAsset;
                case 2:
                    return _bomb2SkeletonDataAsset;
                case 3:
                    return _bomb3SkeletonDataAsset;
                case 4:
                    return _bomb4SkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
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

        public void OnDespawned()
        {
            _pool = null;
            // Stops a running spawn or removal routine, so it cannot call back after the view is
            // reused.
            StopAllCoroutines();
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }
    }
}
