/*
 * Shows the daily bonus button, raises DailyButtonClicked on click and sets its icon's Actioned
 * animation flag while shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(Button))]
    public class DailyButtonView : View
    {
        [SerializeField]
        private Animator _iconAnimator;

        private Button _button;

        public event Action DailyButtonClicked = delegate { };

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void Initialize(bool value)
        {
            // Binds the event's delegate as it is at this moment, so handlers must subscribe to
            // DailyButtonClicked before Initialize.
            _button.onClick.AddListener(DailyButtonClicked.Invoke);

            UpdateActive(value);
        }

        public void UpdateActive(bool value)
        {
            _button.gameObject.SetActive(value);

            if (value)
            {
                // Actioned is only ever set to true here, never cleared.
                _iconAnimator.SetBool("Actioned", true);
            }
        }
    }
}
