/*
 * Shows one pooled float piece on the match-3 field using a Spine skeleton, with a particle system
 * drawn just behind it. Initialize picks the skin from the element's colour and puts the view on
 * the base layer. The spawn, remove and raise-up methods each start a coroutine that moves the
 * view to the animation layer while it plays and then calls the caller back. Dispose returns the
 * view to the Zenject memory pool stored by OnSpawned, so OnSpawned must run first. OnDespawned
 * stops coroutines and resets the scale and skeleton so a reused instance starts clean.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class FloatView : BaseElementView, IPoolable<IMemoryPool>
    {
        private const string IdleAnimationName = "idle";
        private const string SpawnAnimationName = "spawn";
        private const string MoveAnimationName = "move";
        private const string SunDestroyStartAnimationName = "sun_destroy_start";
        private const string SunDestroyMiddleAnimationName = "sun_destroy_middle";
        private const string BlinkAnimationName = "nomoves";

        private const string StartMoveEventName = "move";

        [SerializeField] private SkeletonAnimation
            _skeletonAnimation;

        [SerializeField] private ParticleSystem _particleSystem;

        [SerializeField] private Renderer _renderer;

        [SerializeField] private Renderer _particleSystemRenderer;

        private IMemoryPool _pool;

        public override float Alpha
        {
            get => _skeletonAnimation.Skeleton.A;
            set => _skeletonAnimation.Skeleton.A = value;
        }

        public override int Layer
        {
            get => _renderer.sortingOrder;
            set
            {
                _renderer.sortingOrder = value;
                // The particles sit one sorting step below the body, so they draw behind the
                // skeleton: Layer = 10 gives the particles 9.
                _particleSystemRenderer.sortingOrder = value - 1;
            }
        }

        public void Initialize(Float element)
        {
            // The skin has to be set before Initialize(true), because that call rebuilds the
            // skeleton from initialSkinName.
            _skeletonAnimation.initialSkinName = GetSkinNameByElement(element);
            _skeletonAnimation.Initialize(true);

            Layer = FieldViewUtils.Layers.Base;
        }

        private static string GetSkinNameByElement(Float element)
        {
            // Purple maps to the "violet" skin. Any colour not listed throws, so Initialize fails
            // for it.
            switch (element.Color)
            {
                case ElementColor.Blue:
                    return "blue";
                case ElementColor.Purple:
                    return "violet";
                case ElementColor.Red:
                    return "red";
                case ElementColor.Turquoise:
                    return "turquoise";
                case ElementColor.Yellow:
                    return "yellow";
                case ElementColor.Green:
                    return "green";
                default:
                    throw new Exception("Unknown element type");
            }
        }

        public override void Install()
        {
            // A decorator that wraps this view sets Decorated, and then no idle loop is started
            // here.
            if (!Decorated)
            {
                _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
            }
        }

        private IEnumerator SpawnElementRoutine(Action onComplete)
        {
            Layer = FieldViewUtils.Layers.Animation;

            var track = _skeletonAnimation.state.SetAnimation(0, SpawnAnimationName, false);
            // Idle is queued with zero delay after spawn, so the skeleton loops idle once spawn
            // ends without another call.
            _skeletonAnimation.state.AddAnimation(0, IdleAnimationName, true, 0);
            // Applying at once poses the skeleton on the first spawn frame, so it is not drawn for
            // a frame in its previous pose.
            _skeletonAnimation.state.Apply(_skeletonAnimation.skeleton);

            yield return new WaitForSpineAnimationComplete(track);

            Layer = FieldViewUtils.Layers.Base;
            onComplete.Invoke();
        }

        public override void SpawnElement(Action onComplete)
        {
            StartCoroutine(SpawnElementRoutine(onComplete));
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            // There is no removal animation. The routine waits one frame, calls back while the
            // view is still live, and then returns it to the pool.
            yield return null;

            onComplete.Invoke();
            Dispose();
        }

        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        private IEnumerator RaiseUpElementRoutine(Vector2 position, Action onStartMove, Action onComplete)
        {
            Layer = FieldViewUtils.Layers.Animation;

            // The animation played is named by StartMoveEventName, whose value equals
            // MoveAnimationName. The same string is the event awaited below.
            var track = _skeletonAnimation.AnimationState.SetAnimation(0, StartMoveEventName, false);
            _skeletonAnimation.AnimationState.AddAnimation(0, IdleAnimationName, true, 0);

            // This waiter is built before the event wait, so it is already tied to the track when
            // the track finishes.
            var waitComplete = new WaitForSpineAnimationComplete(track);

            yield return new WaitForSpineEvent(_skeletonAnimation, StartMoveEventName, true);

            onStartMove();
            // The move starts partway through the animation, at the event. The layer drops back to
            // Base when the move ends, not when the animation ends.
            MoveToPointWithVelocity(position, 2f, () => { Layer = FieldViewUtils.Layers.Base; });

            yield return waitComplete;
            // The final callback follows the animation track and is independent of the move.
            onComplete();
        }

        public void RaiseUpElement(Vector2 position, Action onStartMove, Action onComplete)
        {
            StartCoroutine(RaiseUpElementRoutine(position, onStartMove, onComplete));
        }

        public override void SunExcite()
        {
            _skeletonAnimation.state.SetAnimation(0, SunDestroyStartAnimationName, false);
            // The start animation plays once, and then the middle animation loops until
            // CancelSunExcite or another animation replaces it.
            _skeletonAnimation.state.AddAnimation(0, SunDestroyMiddleAnimationName, true, 0f);
            _particleSystem.Play();
        }

        public override void CancelSunExcite()
        {
            // Track 0 is left empty, and the pose is reset by hand, until Install or another call
            // sets an animation again.
            _skeletonAnimation.state.ClearTrack(0);
            _skeletonAnimation.skeleton.SetToSetupPose();
            _particleSystem.Stop();
        }

        public override void Blink()
        {
            // Track 1 plays over whatever track 0 is playing without replacing it.
            _skeletonAnimation.state.SetAnimation(1, BlinkAnimationName, false);
        }

        public override void Select()
        {
            // Select doubles the speed of every track, and CancelSelection sets it back to 1.
            _skeletonAnimation.state.TimeScale = 2f;
        }

        public override void CancelSelection()
        {
            _skeletonAnimation.state.TimeScale = 1f;
        }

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
            // This stops any spawn, remove or raise routine still running, so its callbacks never
            // fire on the reused instance.
            StopAllCoroutines();
            transform.localScale = Vector3.one;
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }

        public new class Factory : PlaceholderFactory<FloatView>
        {
        }
    }
}
