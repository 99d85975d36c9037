/*
 * Wraps an element view in an ice overlay that has one or two levels. Initialize loads the
 * skeleton for the level and reparents the element under the body transform. It also marks the
 * element Decorated and draws the ice one layer above it. Removal hides the wrapped element, plays
 * the ice destroy animation, and calls back. Dispose then detaches, undecorates and disposes the
 * element before the base dispose. Setting Alpha fades the ice and the element together.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class IceDecoratorView : BaseDecoratorView
    {
        private const string DestroyAnimationName = "destroy";

        private const string ClickSoundId = "ice_click";
        private const string DestroySoundId = "ice_destroy";

        [Inject] private IAudioPlayer _audioPlayer;

        [SerializeField] private SkeletonDataAsset _iceSkeletonDataAsset;
        [SerializeField] private SkeletonDataAsset _ice2SkeletonDataAsset;
        [SerializeField] private SkeletonAnimation _skeletonAnimation;

        [SerializeField] private Renderer _renderer;

        public override float Alpha
        {
            get => _skeletonAnimation.Skeleton.A;
            set
            {
                _skeletonAnimation.Skeleton.A = value;
                // Fading the ice also fades the wrapped element, so both disappear together.
                ElementView.Alpha = value;
            }
        }

        public override int Layer
        {
            get => _renderer.sortingOrder;
            set => _renderer.sortingOrder = value;
        }

        public void Initialize(IceDecorator element, BaseElementView elementView)
        {
            // Only levels 1 and 2 are valid; any other level throws before the view changes.
            _skeletonAnimation.skeletonDataAsset = GetSkeletonDataAssetByLevel(element.Level);
            _skeletonAnimation.Initialize(true);

            ElementView = elementView;
            // Element views whose Install checks Decorated skip their own idle animation while
            // they are wrapped.
            ElementView.Decorated = true;

            // SetParent keeps the world position here, so the next line snaps the element onto the
            // body.
            ElementView.transform.SetParent(_bodyTransform);
            ElementView.transform.localPosition = Vector3.zero;

            // An element on layer 10 puts the ice on 11, so the ice draws over it.
            Layer = elementView.Layer + 1;
        }

        private SkeletonDataAsset GetSkeletonDataAssetByLevel(int level)
        {
            switch (level)
            {
                case 1:
                    return _iceSkeletonDataAsset;
                case 2:
                    return _ice2SkeletonDataAsset;
                default:
                    throw new Exception("Unknown element type");
            }
        }

        private IEnumerator RemoveElementRoutine(Action onComplete)
        {
            _audioPlayer.Play(DestroySoundId, false);

            // The element is hidden at once, so only the ice destroy animation is seen. It stays
            // parented until Dispose.
            ElementView.gameObject.SetActive(false);

            Layer = FieldViewUtils.Layers.Animation;

            var track = _skeletonAnimation.state.SetAnimation(0, DestroyAnimationName, false);

            yield return new WaitForSpineAnimationComplete(track);

            onComplete();
            // Dispose runs after the callback, so the callback still sees the element attached.
            Dispose();
        }

        public override void RemoveElement(Action onComplete)
        {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        public override void Dispose()
        {
            // The element is unparented before its own Dispose, so it does not stay under this
            // view's body.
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

        public new class Factory : PlaceholderFactory<IceDecoratorView>
        {
        }
    }
}
