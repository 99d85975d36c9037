/*
 * Base popup with pop-in and pop-out animations driven by its CanvasGroup and RectTransform; the
 * close button is optional and closes the window when it is set.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    [RequireComponent (typeof(CanvasGroup))]
    public abstract class Window : BaseWindow
    {
        [SerializeField]
        private Button _closeButton;

        private CanvasGroup _canvasGroup;
        private RectTransform _rectTransform;

        public override void Initialize (WindowOptions options)
        {
            base.Initialize(options);

            // Components are cached here rather than in Awake, so Initialize must run before Show
            // or Hide.
            _canvasGroup = GetComponent<CanvasGroup>();
            _rectTransform = GetComponent<RectTransform>();

            if (_closeButton != null)
            {
                _closeButton.onClick.AddListener(Close);
            }
        }

        public override void Show (Action onComplete)
        {
            // Starts faint at 70% size, then fades in while overshooting to 1.03 in 0.13 s, dips
            // to 0.98 by 0.21 s and settles at 1 by 0.29 s, when onComplete runs.
            _canvasGroup.alpha = 0.1f;
            _rectTransform.transform.localScale = new Vector3(0.7f, 0.7f);

            var sq = DOTween.Sequence();

            sq.Insert(0f, _canvasGroup.DOFade(1f, 0.13f));
            sq.Insert(0f, _rectTransform.DOScale(1.03f, 0.13f));
            sq.Insert(0.13f, _rectTransform.DOScale(0.98f, 0.08f));
            sq.Insert(0.21f, _rectTransform.DOScale(1f, 0.08f));

            sq.OnComplete(() => onComplete());
            
            PlayShowSound();
        }

        public override void Hide (Action onComplete)
        {
            var sq = DOTween.Sequence();
            
            // Swells to 1.03 in 0.1 s, then shrinks to 0.7 while fading out, finishing at 0.216 s.
            sq.Insert(0f, _rectTransform.DOScale(1.03f, 0.1f));
            sq.Insert(0.1f, _rectTransform.DOScale(0.7f, 0.116f));
            sq.Insert(0.1f, _canvasGroup.DOFade(0f, 0.116f));

            sq.OnComplete(() => onComplete());

            PlayHideSound();
        }
    }
}
