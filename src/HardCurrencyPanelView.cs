/*
 * Panel that shows hard currency in a counting label, with an add button. It starts inactive and
 * fades in and out through its CanvasGroup. Initialize must run before Show or Hide, because it
 * fetches the CanvasGroup they use.
 */
namespace ObroMex
{
    using System;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(CanvasGroup))]
    public class HardCurrencyPanelView : View
    {
        [SerializeField]
        private GradualCounterLabel _hardCurrencyLabel;

        [SerializeField]
        private Button _addButtonView;

        private CanvasGroup _canvasGroup;
        private Tween _hideTween;

        public event Action AddButtonClicked = delegate { };

        public void Initialize(int hardCurrency)
        {
            _hardCurrencyLabel.Value = hardCurrency;
            _canvasGroup = GetComponent<CanvasGroup>();
            // The method group binds to the event's handlers as they are when this runs, so
            // handlers added to AddButtonClicked later are not reached by the button.
            _addButtonView.onClick.AddListener(AddButtonClicked.Invoke);
            gameObject.SetActive(false);
        }

        public void UpdateHardCurrency(int hardCurrency, bool force = false)
        {
            if (force)
            {
                _hardCurrencyLabel.Value = hardCurrency;
            }
            else
            {
                _hardCurrencyLabel.UpdateGradually(hardCurrency);
            }
        }

        public void Show()
        {
            // Stops a pending hide so its completion cannot deactivate the panel after it has been
            // shown again.
            _hideTween?.Kill();
            _canvasGroup.alpha = 0.1f;
            gameObject.SetActive(true);
            _canvasGroup.DOFade(1.0f, 0.2f);
        }

        public void Hide()
        {
            // Fades to near zero over 0.2 seconds, then deactivates the object; Show kills this
            // tween if it is called first.
            _hideTween = _canvasGroup.DOFade(0.01f, 0.2f).OnComplete(() => { gameObject.SetActive(false); });
        }
    }
}
