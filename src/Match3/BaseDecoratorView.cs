/*
 * Forwards view calls to an inner element view when one is set, and otherwise runs the base
 * element behaviour. Subclasses assign that inner view through the protected setter. Install is
 * the exception: with no inner view it does nothing at all and does not fall back to the base
 * implementation.
 */
using DG.Tweening;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

namespace ObroMex.Match3 {
    public abstract class BaseDecoratorView : BaseElementView {

        /// <summary>
        /// Inner view that receives the forwarded calls. A null value makes the decorator behave as
        /// a plain element view for every override except Install.
        /// </summary>
        public BaseElementView ElementView { get; protected set; }

        public override void Install() {
            ElementView?.Install();
        }

        public override void SpawnElement(Action onComplete) {
            if (ElementView != null) {
                ElementView.SpawnElement(onComplete);
            } else {
                base.SpawnElement(onComplete);
            }
        }

        public override void Blink() {
            if (ElementView != null) {
                ElementView.Blink();
            } else {
                base.Blink();
            }
        }

        public override void SunExcite() {
            if (ElementView != null) {
                ElementView.SunExcite();
            } else {
                base.SunExcite();
            }
        }

        public override void CancelSunExcite() {
            if (ElementView != null) {
                ElementView.CancelSunExcite();
            } else {
                base.CancelSunExcite();
            }
        }
    }
}
