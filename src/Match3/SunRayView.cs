/*
 * A pooled Spine ray that stretches from its own position to a target point and fires a callback
 * at the animation's removeElement event. It returns itself to its pool when the animation ends.
 * SunView spawns one ray per element it hits, sets its color skin and sort layer through
 * Initialize, then calls EmitToPoint.
 */
using System;
using System.Collections;
using ObroMex.Match3.Matching;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    [RequireComponent(typeof(SkeletonAnimation))]
    public class SunRayView : View, IPoolable<IMemoryPool>, IDisposable {
        private const string EmitAnimationName = "emit";

        private const string RemoveElementEventName = "removeElement";

        private const float RayWidth = 2.7f;

        private const string TouchingSoundId = "sun_touching_chips";

        [Inject] private IAudioPlayer _audioPlayer;

        /// <summary>
        /// The lock is static, so every ray shares it. When many rays land together, the sound
        /// plays only when Signal returns true.
        /// </summary>
        private static TimeLock _touchingSoundLock = new TimeLock(0.1f); 

        private SkeletonAnimation _skeletonAnimation;

        private Renderer _renderer;
        
        private IMemoryPool _pool;

        private void Awake() {
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
            _renderer = GetComponent<Renderer>();
        }

        public void Initialize(ElementColor color, int layer) {
            _skeletonAnimation.skeleton.SetSkin(GetSkinNameByColor(color));
            _renderer.sortingOrder = layer;
        }

        private void PlayTouchingSound() {
            if (_touchingSoundLock.Signal()) {
                _audioPlayer.Play(TouchingSoundId);
            }
        }

        private IEnumerator EmitToPointRoutine(Vector2 target, Action onComplete) {
            // The waiters are created before any yield, so they are already listening when the
            // events fire.
            TrackEntry track = _skeletonAnimation.state.SetAnimation(0, EmitAnimationName, false);
            var waitForRemoveElementEvent =
                new WaitForSpineEvent(_skeletonAnimation.state, RemoveElementEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            _skeletonAnimation.state.Apply(_skeletonAnimation.skeleton);
            // Rotates and stretches the ray along the vector to the target, which must be in the
            // same local space as the ray. With the ray at (0,0) and the target at (3,4), diff has
            // length 5, the angle is about 53.1 degrees and the x scale is 5 / 2.7 ≈ 1.85.
            Vector2 diff = target - (Vector2)transform.localPosition;
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            transform.eulerAngles = new Vector3(0f, 0f, angle);
            transform.localScale = new Vector2(diff.magnitude / RayWidth, 1f);
            yield return waitForRemoveElementEvent;
            // The hit callback runs at the event, before the animation finishes. The ray stays
            // visible until the animation completes and only then goes back to the pool.
            onComplete();
            PlayTouchingSound();
            yield return waitForAnimationComplete;
            Dispose();
        }

        public void EmitToPoint(Vector2 target, Action onComplete) {
            StartCoroutine(EmitToPointRoutine(target, onComplete));
        }

        private static string GetSkinNameByColor(ElementColor color) {
            switch (color) {
                case ElementColor.Blue:
                    return "deepblue";

                case ElementColor.Purple:
                    return "black";

                case ElementColor.Red:
                    return "red";

                case ElementColor.Turquoise:
                    return "blue";

                case ElementColor.Yellow:
                    return "yellow";

                case ElementColor.Green:
                    return "green";

                default: throw new Exception("Unknown element type");
            }
        }

        public void Dispose() {
            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool) {
            _pool = pool;
        }

        public void OnDespawned() {
            _pool = null;
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
            // Undoes the stretch from EmitToPointRoutine, so a reused ray starts at unit scale.
            transform.localScale = Vector3.one;
        }

        public class Factory : PlaceholderFactory<SunRayView> { }
    }
}
