/*
 * Store button that raises StoreButtonClicked and shows a badge with the count of new decorations.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(Button))]
    public class DecorationStoreButtonView : View
    {
        [SerializeField]
        private GameObject _notificator;

        [SerializeField]
        private Text _newCountLabel;

        private Button _button;

        public event Action StoreButtonClicked = delegate { };

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void Initialize(int newCount)
        {
            // Binds the event delegate current at this call, so StoreButtonClicked must be
            // subscribed first.
            _button.onClick.AddListener(StoreButtonClicked.Invoke);

            UpdateNewCount(newCount);
        }

        public void UpdateNewCount(int newCount)
        {
            // A zero or negative count hides the badge and leaves the label text unchanged.
            _notificator.SetActive(newCount > 0);

            if (newCount > 0)
            {
                _newCountLabel.text = newCount.ToString();
            }
        }
    }
}
