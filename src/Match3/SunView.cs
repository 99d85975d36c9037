/*
 * Pooled Spine view for the sun element: it idles, spawns, speeds up when selected and loops a
 * hint animation when highlighted. Normal removal fires rays in two waves at elements supplied by
 * a callback and excites each element it hits. After a short pause it calms them, lets the caller
 * remove them, plays the collapse and returns to the pool. Combo removal skips the rays and only
 * reports the explosion and the falldown. During both effects the view sits on the Animation
 * layer, then drops to Underworld once the falldown starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObroMex.Match3.Matching;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace ObroMex.Match3 {
    public class SunView : BaseElementView, IPoolable<IMemoryPool> {
        private const string IdleAnimationName = "idle";
        
        private const string DestroyRotateAnimationName = "destroy_rotate";

        private const string DestroyStartAnimationName = "destroy_start";

        private const string DestroyMiddleAnimationName = "destroy_middle";

        private const string DestroyEndAnimationName = "destroy_end";
        
        private const string ComboDestroyAnimationName = "combo";

        private const string SpawnAnimationName = "spawn";

        private const string HighlightAnimationName = "nomoves";

        private const string EmitRayEventName = "emitRay";

        private const string StartFalldownEventName = "startFalldown";

        private const string ComboExplodeEventName = "comboExplode";
        
        private const string SpawnSoundId = "bomb_spawn";

        private const string ComboExplodeSoundId = "sun_combo_explode";

        private const string CollapsedSoundId = "sun_collapsed";

        [Inject] private IAudioPlayer _audioPlayer;

        [Inject] private SunRayView.Factory _sunRayViewFactory;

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

        public void Initialize(Sun element) {
            Layer = FieldViewUtils.Layers.Base;
        }

        /// <summary>
        /// The idle loop only starts when the view is not Decorated.
        /// </summary>
        public override void Install() {
            if (!Decorated) {
                _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
            }
        }

        private IEnumerator RemoveSunElementRoutine(
            ElementColor color,
            Func<BaseElementView[]> getRemovingElements, 
            Action onRemoveElements, 
            Action onComplete) {
            Layer = FieldViewUtils.Layers.Animation;
            // Track 1 loops the rotation alongside track 0. On track 0, the start animation plays
            // once and is then followed by the looping middle animation, whose recurring emitRay
            // events pace the rays.
            _skeletonAnimation.state.SetAnimation(1, DestroyRotateAnimationName, true);
            _skeletonAnimation.state.SetAnimation(0, DestroyStartAnimationName, true);
            _skeletonAnimation.state.AddAnimation(0, DestroyMiddleAnimationName, true, 0f);
            var totalElementsCount = 0;
            List<BaseElementView> excitedElements = new List<BaseElementView>();
            // getRemovingElements is asked again for each of the two waves, so the second wave
            // sees whatever the caller offers after the first wave's hits. A wave with no elements
            // skips both inner loops.
            for (var i = 0; i < 2; i++) {
                var processedRays = 0;
                var elements = getRemovingElements();
                elements.Shuffle();
                for (var j = 0; j < elements.Length; j++) {
                    // Each piece gets two sorting slots above those of the pieces before it: the ray
                    // at Animation+layer, a decorated inner view at +1 and the outer view at +2. For
                    // example, piece 3 of a first wave gets the ray at Animation+6 and the view at
                    // Animation+8.
                    var layer = (totalElementsCount + j) * 2;
                    // One ray fires per emitRay event, so the rays are spaced out by the looping
                    // animation.
                    yield return new WaitForSpineEvent(_skeletonAnimation.state, EmitRayEventName);
                    // Declared inside the loop, so each callback captures its own element rather
                    // than the last one.
                    var elementView = elements[j];
                    elementView.Layer = FieldViewUtils.Layers.Animation + layer + 2;
                    var decoratorView = elementView as BaseDecoratorView;
                    if (decoratorView != null && decoratorView.ElementView != null) {
                        decoratorView.ElementView.Layer = FieldViewUtils.Layers.Animation + layer + 1;
                    }
                    var ray = _sunRayViewFactory.Create();
                    ray.transform.SetParent(transform.parent, false);
                    ray.transform.localPosition = transform.localPosition;
                    ray.Initialize(color, FieldViewUtils.Layers.Animation + layer);
                    // The callback bumps this wave's counter when the ray's removeElement event
                    // fires.
                    ray.EmitToPoint(elementView.transform.localPosition, () => {
                        elementView.SunExcite();
                        excitedElements.Add(elementView);
                        processedRays++;
                    });
                }
                totalElementsCount += elements.Length;
                // Holds the next wave until every ray of this wave has hit. If the first wave had
                // 3 elements, the second wave's layers start at (3 + 0) * 2 = 6 and stay above the
                // first wave's.
                while (processedRays < elements.Length) {
                    yield return null;
                }
            }
            // After a half-second pause, the excited elements from both waves are calmed before
            // the caller removes them.
            yield return new WaitForSeconds(0.5f);
            foreach (var element in excitedElements) {
                element.CancelSunExcite();
            }
            onRemoveElements();
            _audioPlayer.Play(CollapsedSoundId);
            // Replaces the looping middle animation on track 0 with the one-shot end animation.
            TrackEntry track = _skeletonAnimation.state.SetAnimation(0, DestroyEndAnimationName, false);
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            yield return waitForStartFalldownEvent;
            // The sun drops below the board once the falldown starts, and onComplete runs at that
            // point, before the end animation has finished.
            Layer = FieldViewUtils.Layers.Underworld;
            onComplete();
            yield return waitForAnimationComplete;
            Dispose();
        }
        
        public void RemoveSunElement(
            ElementColor color,
            Func<BaseElementView[]> getRemovingElements, 
            Action onRemoveElements, 
            Action onComplete) {
            StartCoroutine(RemoveSunElementRoutine(color, getRemovingElements, onRemoveElements, onComplete));
        }

        private IEnumerator ComboRemoveSunElementRoutine(Action onExplode, Action onComplete) {
            _audioPlayer.Play(ComboExplodeSoundId);
            Layer = FieldViewUtils.Layers.Animation;
            TrackEntry track = _skeletonAnimation.state.SetAnimation(0, ComboDestroyAnimationName, false);
            var waitForComboExplodeEvent = new WaitForSpineEvent(_skeletonAnimation.state, ComboExplodeEventName);
            var waitForStartFalldownEvent = new WaitForSpineEvent(_skeletonAnimation.state, StartFalldownEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            // onExplode runs at the comboExplode event and onComplete at the falldown event. The
            // view returns to the pool only after the animation ends. All three waiters exist
            // before the first yield, so no event is missed.
            yield return waitForComboExplodeEvent;
            onExplode();
            yield return waitForStartFalldownEvent;
            Layer = FieldViewUtils.Layers.Underworld;
            onComplete();
            yield return waitForAnimationComplete;
            Dispose();
        }
        
        public void ComboRemoveSunElement(Action onExplode, Action onComplete) {
            StartCoroutine(ComboRemoveSunElementRoutine(onExplode, onComplete));
        }

        private IEnumerator SpawnElementRoutine(Action onComplete) {
            _audioPlayer.Play(SpawnSoundId);
            TrackEntry track = _skeletonAnimation.state.SetAnimation(0, SpawnAnimationName, false);
            // The idle loop starts and onComplete runs only after the one-shot spawn animation
            // completes.
            yield return new WaitForSpineAnimationComplete(track);
            _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
            onComplete();
        }

        public override void SpawnElement(Action onComplete) {
            StartCoroutine(SpawnElementRoutine(onComplete));
        }

        public override void Select() {
            // Doubles the playback speed of every track while selected; CancelSelection restores
            // normal speed.
            _skeletonAnimation.state.TimeScale = 2f;
        }

        public override void CancelSelection() {
            _skeletonAnimation.state.TimeScale = 1f;
        }

        public override void Highlight() {
            // Resets to the setup pose first, so bone values keyed by the previous animation do
            // not carry over into the new loop.
            _skeletonAnimation.skeleton.SetToSetupPose();
            _skeletonAnimation.state.SetAnimation(0, HighlightAnimationName, true);
        }

        public override void CancelHighlight() {
            _skeletonAnimation.skeleton.SetToSetupPose();
            _skeletonAnimation.state.SetAnimation(0, IdleAnimationName, true);
        }

        public override void Dispose() {
            _pool.Despawn(this);
        }

        public void OnSpawned(IMemoryPool pool) {
            _pool = pool;
        }

        public void OnDespawned() {
            _pool = null;
            // Stopping the coroutines keeps an unfinished removal or spawn routine from calling
            // back or disposing later on a reused instance.
            StopAllCoroutines();
            transform.localScale = Vector3.one;
            _skeletonAnimation.state.ClearTracks();
            _skeletonAnimation.skeleton.SetToSetupPose();
        }

        public class Factory : PlaceholderFactory<SunView> { }
    }
}
