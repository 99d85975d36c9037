/*
 * Extends the chip view with a second Spine skeleton for a mark. The mark is drawn one layer above
 * the chip and fades with it. Removal starts the chip and mark destroy animations in the same
 * frame. It calls back at the chip's falldown event and disposes only after both animations have
 * finished. OnDespawned resets the mark in the same way the base resets the chip.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class MarkedChipView : ChipView
    {
        private const string MarkIdleAnimationName = "idle";
        private const string MarkDestroyAnimationName = "destroy";

        [SerializeField] private SkeletonAnimation _markSkeletonAnimation;

        [SerializeField] private Renderer _markRenderer;

        public override float Alpha
        {
            get => base.Alpha;
            set
            {
                base.Alpha = value;
                _markSkeletonAnimation.Skeleton.A = value;
            }
        }

        public override int Layer
        {
            get => base.Layer;
            set
            {
                base.Layer = value;
                // A chip on layer 10 puts the mark on 11, so the mark always draws over the chip.
                _markRenderer.sortingOrder = value + 1;
            }
        }

        public override void Install()
        {
            // The mark's idle is skipped when the chip is decorated. base.Install then handles the
            // chip skeleton.
            if (!Decorated)
            {
                _markSkeletonAnimation.state.SetAnimation(0, MarkIdleAnimationName, true);
            }

            base.Install();
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            // DestroyAnimationName drives the chip skeleton; MarkDestroyAnimationName drives the
            // mark skeleton.
            var track = SkeletonAnimation.state.SetAnimation(0, DestroyAnimationName, false);

            // Both waiters are built before the first yield, so the event and the completion are
            // caught even if they come early.
            var waitForStartFalldownEvent =
                new WaitForSpineEvent(SkeletonAnimation.state, StartFalldownEventName, true);
            var waitForAnimationComplete = new WaitForSpineAnimationComplete(track);


            // The mark's destroy animation starts in the same frame as the chip's, so the two play
            // together.
            var markTrack = _markSkeletonAnimation.state.SetAnimation(0, MarkDestroyAnimationName, false);
            var waitForMarkAnimationComplete = new WaitForSpineAnimationComplete(markTrack);

            yield return waitForStartFalldownEvent;
            // The callback fires at falldown, before either animation ends, so the caller can
            // continue while the chip is still animating.
            onComplete();
            yield return waitForAnimationComplete;
            // Dispose waits for both the chip track and the mark track.
            yield return waitForMarkAnimationComplete;
            Dispose();
        }

        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void OnDespawned()
        {
            // The chip is reset first by the base, and then the mark skeleton is cleared the same
            // way.
            base.OnDespawned();
            _markSkeletonAnimation.state.ClearTracks();
            _markSkeletonAnimation.skeleton.SetToSetupPose();
        }

        public new class Factory : PlaceholderFactory<MarkedChipView>
        {
        }
    }
}
