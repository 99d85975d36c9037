/*
 * Drives one start-booster toggle. It keeps the real count, selection and lock state, and redraws
 * the button, lock sprite, select/unselect markers, count label and add icon from them. When the
 * count changes, Update steps the shown number up toward the new count at fixed intervals and
 * plays a plus animation on each step. With zero boosters, a press asks to purchase instead of
 * toggling.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace ObroMex.Match3
{
    public class LaunchLevelWindowBoosterButtonView : View
    {
        public event Action PurchaseRequested = () => { };

        public bool Selected
        {
            get => _selected;
            // Setting the value also redraws the elements so they match the new state.
            set
            {
                _selected = value;
                UpdateElementsConfiguration();
            }
        }

        [SerializeField]
        private Button _mainButton;

        [SerializeField]
        private Image _lockedSprite;

        [SerializeField]
        private GameObject _selectButton;

        [SerializeField]
        private GameObject _unselectButton;

        [SerializeField]
        private Text _amountLabel;

        [SerializeField]
        private Image _addIcon;

        [SerializeField] private SkeletonGraphic boosterPlusAnimation;

        private int _amount;

        private bool _selected;

        private bool _locked;

        /// <summary>
        /// While true, Update runs the count-up animation.
        /// </summary>
        private bool _increasingPlay;

        /// <summary>
        /// The number currently shown during the count-up, and the number it stops at.
        /// </summary>
        private int _currentValue;
        private int _targetValue;

        /// <summary>
        /// Seconds between count-up steps, set to 0.5 in Initialize.
        /// </summary>
        private float _interval;

        /// <summary>
        /// Time left until the next step; at 0 the first step fires on the next frame.
        /// </summary>
        private float _currentInterval;

        public void Initialize(int amount, bool locked, bool preselected)
        {
            _amount = amount;
            _selected = preselected;
            _locked = locked;
            _interval = .5f;
            _mainButton.onClick.AddListener(OnMainButtonClicked);

            _amountLabel.text = _amount.ToString();
            UpdateElementsConfiguration();
        }

        /// <summary>
        /// The count-up starts from the previous amount. Going from 2 to 5 shows 3, 4 and 5 one
        /// interval apart, then a final tick ends the run. If the new amount is lower, the first
        /// tick only writes the real amount.
        /// </summary>
        public void UpdateBoostersAmount(int amount)
        {
            _currentValue = _amount;
            _targetValue = amount;
            _amount = amount;
            _increasingPlay = true;
            
            // Receiving a positive amount selects the booster automatically.
            if (_amount > 0)
            {
                _selected = true;
            }
            UpdateElementsConfiguration();
        }

        private void OnMainButtonClicked()
        {
            // With boosters in stock a press toggles selection; with none it requests a purchase.
            if (_amount > 0)
            {
                _selected = !_selected;
                UpdateElementsConfiguration();
            }
            else
            {
                PurchaseRequested();
            }
        }

        /// <summary>
        /// One step of the count-up. At the target the timer is reset for the next run and the real
        /// amount is shown; the selection made meanwhile is kept.
        /// </summary>
        private void IncreaseBoosterLabel()
        {
            if (_currentValue >= _targetValue)
            {
                _increasingPlay = false;
                _currentInterval = _interval;
                _amountLabel.text = _amount.ToString();
                if (_amount > 0)
                {
                    UpdateElementsConfiguration();
                }
                return;
            }

            _currentValue++;
            _amountLabel.text = _currentValue.ToString();
            
            // Tracks are cleared so the plus animation restarts from its beginning on every step.
            boosterPlusAnimation.AnimationState.ClearTracks();
            boosterPlusAnimation.AnimationState.SetAnimation(0, "animation", false);
        }

        /// <summary>
        /// A locked booster shows only the lock sprite, so the select and amount elements are left
        /// as they were.
        /// </summary>
        private void UpdateElementsConfiguration()
        {
            _lockedSprite.gameObject.SetActive(_locked);
            _mainButton.gameObject.SetActive(!_locked);

            if (!_locked)
            {
                _selectButton.gameObject.SetActive(!_selected);
                _unselectButton.gameObject.SetActive(_selected);

                // With zero, the add icon replaces the count label; a negative amount would hide
                // both.
                _amountLabel.gameObject.SetActive(_amount > 0);
                _addIcon.gameObject.SetActive(_amount == 0);
            }
        }

        /// <summary>
        /// Time.deltaTime counts down the interval, so the steps follow real time rather than frame
        /// rate.
        /// </summary>
        private void Update()
        {
            if (!_increasingPlay)
            {
                return;
            }

            _currentInterval -= Time.deltaTime;

            if (_currentInterval <= 0)
            {
                _currentInterval = _interval;
                IncreaseBoosterLabel();
            }
        }
    }
}
