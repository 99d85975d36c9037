/*
 * Shows a short-lived sprite message that plays one of four DOTween intro/outro animations and
 * then destroys its own GameObject. Callers set Animation, Timeout, Sprite and Layer, then call
 * one Show overload: either the coroutine form, which returns a yield instruction, or the callback
 * form. GetAnimationSequence picks a builder by the Animation value. Each builder schedules the
 * outro from Timeout, measured from the start of the sequence. Sprite and Layer go straight to the
 * SpriteRenderer cached in Awake, so they are usable only after Awake has run.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;


namespace ObroMex.Match3 {
    [RequireComponent (typeof (SpriteRenderer))]
    public class PopupMessageView : View, IDisposable {
        [SerializeField]
        private PopupMessageViewAnimation _animation;

        private SpriteRenderer _spriteRenderer;

        /// <summary>
        /// Seconds from the start of the sequence to the start of the outro, not a pause after the
        /// intro.
        /// </summary>
        [SerializeField]
        private float _timeout = 0.8f;

        private void Awake () {
            _spriteRenderer = GetComponent<SpriteRenderer> ();
        }

        public PopupMessageViewAnimation Animation {
            set {
                _animation = value;
            }
            get {
                return _animation;
            }
        }

        public float Timeout {
            set {
                _timeout = value;
            }
            get {
                return _timeout;
            }
        }

        public Sprite Sprite {
            set {
                _spriteRenderer.sprite = value;
            }
            get {
                return _spriteRenderer.sprite;
            }
        }

        public int Layer {
            set {
                _spriteRenderer.sortingOrder = value;
            }
            get {
                return _spriteRenderer.sortingOrder;
            }
        }

        /// <summary>
        /// For coroutines: yield the result to wait until the popup has animated and been
        /// destroyed.
        /// </summary>
        public YieldInstruction Show () {
            var animationSequence = GetAnimationSequence ();
            animationSequence.AppendCallback (Dispose);

            return animationSequence.WaitForCompletion ();
        }

        public void Show (Action onComplete) {
            var animationSequence = GetAnimationSequence ();

            animationSequence.AppendCallback (Dispose);
            animationSequence.AppendCallback (
                () => {
                    Dispose ();
                    onComplete ();
                }
            );
        }

        /// <summary>
        /// Any value outside the four handled cases throws, so adding an enum member needs a
        /// matching builder here.
        /// </summary>
        private Sequence GetAnimationSequence () {
            switch (_animation) {
            case PopupMessageViewAnimation.SlideUp:
                return SlideUpAnimation ();
            case PopupMessageViewAnimation.StepUp:
                return StepUpAnimation ();
            case PopupMessageViewAnimation.StepUpRotate:
                return StepUpRotateAnimation ();
            case PopupMessageViewAnimation.StepSlideUp:
                return StepSlideUpAnimation ();
            default:
                throw new Exception ("Unknown animation type");
            }
        }

        /// <summary>
        /// The point converted from the screen's top-right corner gives half the visible height in
        /// world units for a centred orthographic camera. With the default 0.8 timeout, the popup
        /// rises in from below over 0 to 0.7 s, leaves upward over 0.8 to 1.5 s, and fades out over
        /// 1.2 to 1.5 s.
        /// </summary>
        private Sequence SlideUpAnimation () {
            var screenSize = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height));
            var animationSequence = DOTween.Sequence ();

            // From makes the tween start at the given offset and end at the current local
            // position.
            animationSequence.Insert (0f, transform.DOLocalMove (new Vector3 (0f, -screenSize.y), 0.7f).From ().SetEase (Ease.OutCubic));
            animationSequence.Insert (0f, _spriteRenderer.material.DOFade (0f, 0.3f).From ());
            animationSequence.Insert (_timeout, transform.DOLocalMove (new Vector3 (0f, screenSize.y), 0.7f).SetEase (Ease.InCubic));
            animationSequence.Insert (_timeout + 0.4f, _spriteRenderer.material.DOFade (0f, 0.3f));

            return animationSequence;
        }

        private Sequence StepUpAnimation () {
            var animationSequence = DOTween.Sequence ();

            // Pops in from zero scale with an overshoot. With a 0.8 timeout, it grows to 1.5 and
            // pulls back from 0.8 s and fades out over 1.0 to 1.2 s.
            animationSequence.Insert (0f, transform.DOScale (0f, 0.4f).From ().SetEase (Ease.OutBack));
            animationSequence.Insert (0f, _spriteRenderer.material.DOFade (0f, 0.05f).From ());
            animationSequence.Insert (_timeout, transform.DOScale (1.5f, 0.4f).SetEase (Ease.InBack));
            animationSequence.Insert (_timeout + 0.2f, _spriteRenderer.material.DOFade (0f, 0.2f));

            return animationSequence;
        }

        private Sequence StepUpRotateAnimation () {
            var animationSequence = DOTween.Sequence ();

            animationSequence.Insert (0f, _spriteRenderer.material.DOFade (0f, 0.05f).From ());
            animationSequence.Insert (0f, transform.DOScale (0f, 0.7f).From ().SetEase (Ease.OutCubic));
            animationSequence.Insert (0f, transform.DOLocalRotate (new Vector3 (0f, 0f, -2f), 0.7f).From ());
            // Each yoyo pair lasts twice the timeout, so with 0.8 the wobble runs from 0.5 to 2.1
            // s, past the 0.8 to 1.1 s fade. The sequence, and so the Dispose callback, ends only
            // after the wobble.
            animationSequence.Insert (0.5f, transform.DOScale (0.85f, _timeout).SetLoops (2, LoopType.Yoyo));
            animationSequence.Insert (0.5f, transform.DOLocalRotate (new Vector3 (0f, 0f, 2f), _timeout).SetLoops (2, LoopType.Yoyo));
            animationSequence.Insert (_timeout, _spriteRenderer.material.DOFade (0f, 0.3f));
            animationSequence.Insert (_timeout, transform.DOScale (1.5f, 0.3f).SetEase (Ease.InBack));

            return animationSequence;
        }

        private Sequence StepSlideUpAnimation () {
            var animationSequence = DOTween.Sequence ();

            animationSequence.Insert (0f, _spriteRenderer.material.DOFade (0f, 0.05f).From ());
            animationSequence.Insert (0f, transform.DOScale (0f, 0.7f).From ().SetEase (Ease.OutCubic));
            // The drift target is taken from the position at build time, so the popup must already
            // be placed before Show is called.
            animationSequence.Insert (0.6f, transform.DOLocalMove (transform.localPosition + new Vector3 (0f, 0.3f), _timeout));
            animationSequence.Insert (_timeout, _spriteRenderer.material.DOFade (0f, 0.3f));
            animationSequence.Insert (_timeout, transform.DOScale (1.5f, 0.3f).SetEase (Ease.InBack));

            return animationSequence;
        }

        #region IDisposable

        /// <summary>
        /// Destroys the whole GameObject, so this component is gone after the animation.
        /// </summary>
        public void Dispose () {
            Destroy (gameObject);
        }

        #endregion

        public class Factory : PlaceholderFactory<PopupMessageView> {}
    }
}
