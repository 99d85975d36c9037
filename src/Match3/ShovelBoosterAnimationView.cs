/*
 * Plays the shovel booster effect. Emit plays the hit sound and the activate animation, and calls
 * onComplete when the animation fires its process event. Once the animation ends, the view
 * destroys its own object.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    [RequireComponent(typeof(SkeletonAnimation))]
    public class ShovelBoosterAnimationView : BoosterAnimationView, IDisposable {
        private const string EmitAnimationName = "activate";
        private const string ProcessEventName = "process";
        private const string EmitSoundId = "shovel_hit";

        [Inject] private IAudioPlayer _audioPlayer = default;

        private SkeletonAnimation _skeletonAnimation;

        private void Awake() {
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        private IEnumerator EmitRoutine(Action onComplete) {
            _audioPlayer.Play(EmitSoundId);
            // Both waits are made and the skeleton posed with Apply before the first yield, so the
            // animation takes effect at once rather than on the next update.
            var track = _skeletonAnimation.state.SetAnimation(0, EmitAnimationName, false);
            var waitForProcessEvent = new WaitForSpineEvent(_skeletonAnimation.state, ProcessEventName);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);
            _skeletonAnimation.state.Apply(_skeletonAnimation.skeleton);
            yield return waitForProcessEvent;
            // onComplete runs partway through the animation, at the process event, not at its end.
            onComplete();
            yield return waitForAnimationComplete;
            Dispose();
        }

        public override void Emit(Action onComplete) {
            StartCoroutine(EmitRoutine(onComplete));
        }

        public void Dispose() {
            Destroy(gameObject);
        }
    }
}
