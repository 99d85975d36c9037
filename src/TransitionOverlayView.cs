/*
 * A full-screen overlay that starts transparent and fades its CanvasGroup fully in or out over
 * half a second on request.
 */
using DG.Tweening;
using UnityEngine;

namespace ObroMex
{
    [RequireComponent(typeof(CanvasGroup))]
    public class TransitionOverlayView : View
    {
        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
        }

        public void Show()
        {
            _canvasGroup.DOFade(1, 0.5f);
        }

        public void Hide()
        {
            _canvasGroup.DOFade(0, 0.5f);
        }
    }
}
