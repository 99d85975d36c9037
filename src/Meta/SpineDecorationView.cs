/*
 * Animates a Spine decoration. It loops an idle animation, plays a one-shot action on start-up
 * timing and when selected, and routes fade tweens to the skeleton's alpha. Each animation is
 * optional and looked up by name, so a skeleton without idle, action or parallel_action skips the
 * matching step. Track 0 carries idle and action, with idle queued back after the action. Track 1
 * carries parallel_action on top of track 0.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace ObroMex.Meta
{
    [RequireComponent(typeof (SkeletonAnimation))]
    public class SpineDecorationView : BaseDecorationView
    {
        private const string IdleAnimationName = "idle";
        private const string ActionAnimationName = "action";
        private const string ParallelActionAnimationName = "parallel_action";

        private SkeletonAnimation _skeletonAnimation;

        /// <summary>
        /// Resolved in Awake so Start's coroutine and the overrides below can use it;
        /// RequireComponent makes Unity add the SkeletonAnimation if it is missing.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        private IEnumerator Start()
        {
            RunIdle();
            while (true)
            {
                // The integer overload of Random.Range excludes the max, so each wait is a whole
                // number of seconds from 45 to 89.
                yield return new WaitForSeconds(Random.Range(45, 90));
                RunAnimation();
            }
        }

        public override void Select()
        {
            base.Select();
            RunAnimation();
        }

        protected override Tween StartTweenFade(float value, float duration)
        {
            return DOTween.To(
                () => _skeletonAnimation.Skeleton.A,
                v => _skeletonAnimation.Skeleton.A = v,
                value,
                duration);
        }

        protected override void SetAlpha(float value)
        {
            _skeletonAnimation.Skeleton.A = value;
        }
        
        private void RunIdle()
        {
            if (null != _skeletonAnimation.Skeleton.Data.FindAnimation(IdleAnimationName))
            {
                _skeletonAnimation.AnimationState.SetAnimation(0, IdleAnimationName, true);
            }
        }

        private void RunAnimation()
        {
            if (null != _skeletonAnimation.skeleton.Data.FindAnimation(ActionAnimationName))
            {
                var actionTrack = _skeletonAnimation.state.GetCurrent(0);
                // Restarts only when track 0 is empty, finished or playing something else, so
                // repeated Select calls do not restart an action already playing.
                if (null == actionTrack || actionTrack.IsComplete || actionTrack.Animation.Name != ActionAnimationName)
                {
                    _skeletonAnimation.state.SetAnimation(0, ActionAnimationName, false);
                    if (null != _skeletonAnimation.Skeleton.Data.FindAnimation(IdleAnimationName))
                    {
                        // Queued with delay 0 behind the action, so the decoration returns to
                        // looping idle when the action ends.
                        _skeletonAnimation.state.AddAnimation(0, IdleAnimationName, true, 0);
                    }
                }
            }
            else if (null != _skeletonAnimation.Skeleton.Data.FindAnimation(ParallelActionAnimationName))
            {
                // Used only when there is no action animation. On track 1 it plays over the idle
                // on track 0 instead of replacing it.
                var parallelActionTrack = _skeletonAnimation.state.GetCurrent(1);
                if (null == parallelActionTrack || parallelActionTrack.IsComplete)
                {
                    _skeletonAnimation.state.SetAnimation(1, ParallelActionAnimationName, false);
                }
            }
        }
    }
}
