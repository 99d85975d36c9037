/*
 * Animates a tooltip in and out with one reusable DOTween sequence. The sequence is built lazily
 * on the first Show or Hide and is played forward to show and backwards to hide.
 */
using DG.Tweening;
using UnityEngine;

namespace ObroMex
{
    [RequireComponent(typeof(CanvasGroup))]
    public class Tooltip : BaseTooltip
    {
        private CanvasGroup _canvasGroup;
        private System.Lazy<Sequence> _tween;

        public override void Preinitialize()
        {
            // Starts hidden, because the first callback of the sequence flips the active state and
            // expects the object to be inactive on forward play.
            this.gameObject.SetActive(false);

            _tween = new System.Lazy<Sequence>(BuildTween);
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        private Sequence BuildTween()
        {
            Sequence sequence = DOTween.Sequence();

            // A toggle rather than a fixed value, so forward play activates the object and
            // backwards play deactivates it again.
            sequence.AppendCallback(() => this.gameObject.SetActive(!this.gameObject.activeSelf));
            sequence.AppendCallback(() => this.transform.localScale = new Vector3(0.7f, 0.7f));
            // Fades in from alpha 0.1 and grows from 0.7 to 1.1 over 0.12 s, then settles to 1
            // over 0.08 s, about 0.2 s in total.
            sequence.Append(_canvasGroup.DOFade(0.1f, 0.12f).From());
            sequence.Join(this.transform.DOScale(1.1f, 0.12f));
            sequence.Append(this.transform.DOScale(1f, 0.08f));

            // Without auto-kill off, the sequence would die after one play and could not be
            // replayed.
            sequence.SetAutoKill(false);
            sequence.Pause();

            return sequence;
        }

        public override void Show()
        {
            _tween.Value.PlayForward();
        }

        public override void Hide()
        {
            _tween.Value.PlayBackwards();
        }

        private void OnDestroy()
        {
            // Checking IsValueCreated avoids building a sequence only to kill it.
            if (_tween.IsValueCreated)
                _tween.Value.Kill();
        }
    }
}
