/*
 * Animates a transform out to an offset position while shrinking it, and back in to where it was.
 * Hide records the resting position and scale only when not already hidden, so repeated hides keep
 * the original values. Show does nothing until a Hide has run. Each call kills the running
 * sequence before starting a new one.
 */
namespace ObroMex
{
    using System.Diagnostics.CodeAnalysis;
    using DG.Tweening;
    using UnityEngine;

    public class HidingView : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _hiddenOffset;

        private Vector3 _targetPosition;
        private Vector3 _hiddenPosition;
        private Vector3 _targetScale;
        private Sequence _sequence;
        private bool _hidden;

        public void Hide()
        {
            if (!_hidden)
            {
                _targetPosition = transform.localPosition;
                _hiddenPosition = _targetPosition + (Vector3)_hiddenOffset;
                _targetScale = transform.localScale;
            }

            _hidden = true;
            _sequence?.Kill();
            _sequence = DOTween.Sequence();
            _sequence.Insert(0f, transform.DOScale(_targetScale * 0.2f, 0.4f).SetEase(Ease.InBack));
            _sequence.Insert(0f, transform.DOLocalMove(_hiddenPosition, 0.4f).SetEase(Ease.InBack));
            // Once hidden, scale is restored to full while the object stays at the offset
            // position.
            _sequence.OnComplete(() =>
            {
                transform.localScale = _targetScale;
            });
        }

        public void Show()
        {
            if (_sequence == null)
            {
                return;
            }
            
            _sequence?.Kill();
            _sequence = DOTween.Sequence();
            // Snaps to the shrunken scale before growing, because the hide completion left the
            // object at full scale.
            _sequence.Insert(0.05f, transform.DOScale(_targetScale * 0.2f, 0.01f));
            _sequence.Insert(0.06f, transform.DOScale(_targetScale, 0.24f).SetEase(Ease.OutBack));
            _sequence.Insert(0.06f, transform.DOLocalMove(_targetPosition, 0.24f).SetEase(Ease.OutBack));
            _sequence.OnComplete(() =>
            {
                // Cleared only when the show finishes, so a Hide during a show keeps the recorded
                // rest position.
                _hidden = false;
            });
        }
    }
}
