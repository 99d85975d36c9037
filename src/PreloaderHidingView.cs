/*
 * Pops a UI element in and out with DOTween scale and fade sequences on its CanvasGroup. The
 * element is deactivated when it is hidden.
 */
using DG.Tweening;
using UnityEngine;

namespace ObroMex
{
    [RequireComponent(typeof(CanvasGroup))]    
    public class PreloaderHidingView : MonoBehaviour
    {
        private CanvasGroup _canvasGroup;
        private Sequence _sequence;
      
        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public void HideImmediate()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            // Killing the running sequence first stops a half-finished Hide from deactivating the
            // object or fighting these tweens.
            _sequence?.Kill();
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            _canvasGroup.alpha = 0f;
            // Timeline: fade in and grow to 1.1 over 0 to 0.25 s, settle to 1 by 0.45 s, bounce to
            // 1.05 by 0.65 s, and end at 1 at 0.9 s.
            _sequence = DOTween.Sequence()
                .Insert(0f, _canvasGroup.DOFade(1f, 0.25f))
                .Insert(0f, transform.DOScale(1.1f, 0.25f))
                .Insert(0.25f, transform.DOScale(1f, 0.2f))
                .Insert(0.45f, transform.DOScale(1.05f, 0.2f))
                .Insert(0.65f, transform.DOScale(1f, 0.25f));
        }

        public void Hide()
        {
            _sequence?.Kill();
            // Grows to 1.1 over 0 to 0.5 s, shrinks to 0 from 0.5 to 0.8 s, and fades from 0.7 to
            // 1.0 s. The object is deactivated after the sequence ends.
            _sequence = DOTween.Sequence()
                .Insert(0.7f, _canvasGroup.DOFade(0f, 0.3f))
                .Insert(0f, transform.DOScale(1.1f, 0.5f))
                .Insert(0.5f, transform.DOScale(0f, 0.3f))
                .AppendCallback(() => gameObject.SetActive(false));
        }
    }
}
