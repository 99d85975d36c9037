/*
 * Shows a booster's count on a button, or a lock image instead when locked, and an add icon when
 * the count is zero. Initialize stores the count and lock state and routes clicks to
 * ToggleButtonClicked. UpdateBoostersAmount shows a lower or equal count at once. A rise starts a
 * count-up that Update advances one step per interval, replaying the plus animation on each step.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3 {
    public class BoosterButtonView : View {
        [SerializeField] private Button _mainButton = default;
        [SerializeField] private Image _lockedSprite = default;
        [SerializeField] private Text _amountLabel = default;
        [SerializeField] private Image _addIcon = default;
        [SerializeField] private SkeletonGraphic boosterPlusAnimation;

        private bool _locked;
        private int _amount;
        /// <summary>
        /// True while a count-up runs; Update does nothing otherwise.
        /// </summary>
        private bool _increasingPlay;
        /// <summary>
        /// Number currently shown during a count-up; it trails _amount until the two meet.
        /// </summary>
        private int _currentValue;
        private int _targetValue;
        private float _interval;
        /// <summary>
        /// Time left to the next step; it starts at zero, so the first rise steps on its first
        /// frame, while later rises wait a full interval because the finish resets it.
        /// </summary>
        private float _currentInterval;
        
        public event Action ToggleButtonClicked = () => { };

        public void Initialize(int amount, bool locked) {
            _amount = amount;
            _locked = locked;
            _interval = 1f;
            _amountLabel.text = _amount.ToString();
            // The event is read on each click, so handlers added after this call are called too.
            _mainButton.onClick.AddListener(() => ToggleButtonClicked());
            UpdateElementsConfiguration();
        }

        public void UpdateBoostersAmount(int amount) {
            // A rise keeps the old number as the start and leaves the label as it is until Update
            // steps it; e.g. going from 2 to 5 shows 3, 4 and 5 one second apart, and the count-up
            // stops one step later.
            if (amount > _amount) {
                _currentValue = _amount;
                _amount = amount;
                _increasingPlay = true;
            } else {
                _amount = amount;
                _amountLabel.text = _amount.ToString();
            }
            
            UpdateElementsConfiguration();
        }

        private void UpdateElementsConfiguration() {
            // When locked, only the button and lock image are switched; the label and add icon
            // keep their last state.
            _mainButton.gameObject.SetActive(!_locked);
            _lockedSprite.gameObject.SetActive(_locked);
            if (!_locked) {
                _amountLabel.gameObject.SetActive(_amount > 0);
                _addIcon.gameObject.SetActive(_amount == 0);
            }
        }

        /// <summary>
        /// Adds one to the shown number and replays the plus animation from the start; once the
        /// shown number reaches the count, it ends the count-up and writes the final count.
        /// </summary>
        private void IncreaseBoosterLabel() {
            if(_currentValue >= _amount) {
                _increasingPlay = false;
                _currentInterval = _interval;
                _amountLabel.text = _amount.ToString();
                if(_amount > 0) {
                    UpdateElementsConfiguration();
                }
                return;
            }
            _currentValue++;
            _amountLabel.text = _currentValue.ToString();
            boosterPlusAnimation.AnimationState.ClearTracks();
            boosterPlusAnimation.AnimationState.SetAnimation(0, "animation", false);
        }

        private void Update() {
            if (!_increasingPlay) {
                return;
            }

            _currentInterval -= Time.deltaTime;
            if(_currentInterval <= 0) {
                _currentInterval = _interval;
                IncreaseBoosterLabel();
            }
        }
    }
}
