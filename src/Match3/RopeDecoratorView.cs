/*
 * Wraps an element view in a rope overlay that has one or two levels. Initialize loads the
 * skeleton for the level, reparents the element under the body, marks it Decorated, and draws the
 * rope one layer above it. Removal hides the element, plays the rope destroy animation with a
 * sound, and calls back. Dispose then detaches, undecorates and disposes the element before the
 * base dispose. Setting Alpha fades the rope and the element together.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class RopeDecoratorView : BaseDecoratorView
    {
        private const string DestroyAnimationName = "destroy";

        private const string ClickSoundId = "trash_click_select";
        private const string DestroySoundId = "trash_destroy";

        [Inject] private IAudioPlayer _audioPlayer;

        [SerializeField] private SkeletonDataAsset _ropeSkeletonDataAsset;
        [SerializeField] private SkeletonDataAsset _rope2SkeletonDataAsset;
        [SerializeField] private SkeletonAnimation _skeletonAnimation;

        [SerializeField] private Renderer _renderer;

        public override float Alpha
        {
            get => _skeletonAnimation.Skeleton.A;
            set
            {
                _skeletonAnimation.Skeleton.A = value;
                // Fading the rope also fades the wrapped element.
                ElementView.Alpha = value;
            }
        }

        public override int Layer
        {
            get => _renderer.sortingOrder;
            set => _renderer.sortingOrder = value;
        }

        public void Initialize(RopeDecorator element, BaseElementView elementView)
        {
            // Only levels 1 and 2 are valid; any other level throws before the view is changed.
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            _skeletonAnimation.Initialize(true);

            ElementView = elementView;
            // Element views whose Install checks Decorated skip their own idle while they are
            // wrapped.
            ElementView.Decorated = true;

            // Passing false keeps the element's local transform values under the new parent, and
            // then its position is zeroed onto the body.
            ElementView.transform.SetParent(_bodyTransform, false);
            ElementView.transform.localPosition = Vector3.zero;

            // An element on layer 10 puts the rope on 11.
            Layer = elementView.Layer + 1;
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
        {
            switch (level)
            {
                case 1:
                    return _ropeSkeletonDataAsset;
                case 2:
                    return _rope2SkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(DestroySoundId, false);

            // The element is hidden at once so only the rope destroy animation shows. It stays
            // parented until Dispose.
            ElementView.gameObject.SetActive(false);

            Layer = FieldViewUtils.Layers.Animation;

            var track = _skeletonAnimation.state.SetAnimation(0, DestroyAnimationName, false);

            yield return new WaitForSpineAnimationComplete(track);

            onComplete();
            // Dispose runs after the callback, so the element is still attached when the caller is
            // notified.
            Dispose();
        }

        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void Dispose()
        {
            // The element is unparented before its own Dispose, so it does not stay under this
            // view.
            ElementView.transform.SetParent(null);
            ElementView.Decorated = false;
            ElementView.Dispose();

            ElementView = null;

            base.Dispose();
        }

        public override void Touch()
        {
            _audioPlayer.Play(ClickSoundId, false);
        }

        public new class Factory : PlaceholderFactory<RopeDecoratorView>
        {
        }
    }
}
