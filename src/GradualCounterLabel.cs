/*
 * Shows an integer in a Text and can count it toward a target over time. UpdateGradually works out
 * the tick interval and total duration. Update then waits out the delay and, on each tick, lerps
 * from the start value to the target by the elapsed share of the duration. LabelUpdated fires on
 * every displayed change and LabelSettled fires when the target is reached. Setting Value jumps
 * straight to a number and settles any count in progress.
 */
namespace ObroMex
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Text))]
    public class GradualCounterLabel : MonoBehaviour
    {
        private Text _text;
        private bool _counting;
        private int _value;
        private int _startValue;
        private int _targetValue;
        private float _delay;
        private float _interval;
        private float _currentInterval;
        private float _duration;
        private float _currentDuration;

        /// <summary>
        /// Writes the value at once; if a count was running, it stops and LabelSettled fires.
        /// </summary>
        public int Value
        {
            get => _value;
            set
            {
                UpdateValue(value);
                if (_counting)
                {
                    _counting = false;
                    LabelSettled();
                }
            }
        }

        public event Action LabelSettled = delegate { };
        public event Action LabelUpdated = delegate { };

        private void Awake()
        {
            _text = GetComponent<Text>();
        }
        
        public void UpdateGradually(int targetValue, float delay = 0f, float duration = 0f, float interval = 0.1f, int step = 0,
            float maxDuration = 1f)
        {
            // When the label already shows the target, no count starts and no settle event fires.
            if (targetValue == _value)
            {
                return;
            }

            _startValue = _value;
            _targetValue = targetValue;
            _delay = delay;
            var diffValue = Math.Abs(_startValue - _targetValue);

            // Priorities: duration -> step -> interval
            if (duration > 0f)
            {
                if (step > 0)
                {
                    // The interval is spread over the steps, e.g. a difference of 100 with step 10
                    // and duration 2 gives 2 / 10 = 0.2 seconds per tick.
                    interval = duration / (diffValue / step);
                }
            }
            else if (step > 0)
            {
                // With no duration given, it is derived, e.g. interval 0.1, difference 50 and step
                // 5 give 0.1 * 10 = 1 second.
                duration = interval * (diffValue / step);
            }
            else
            {
                // Default is one tick per unit, e.g. a difference of 30 at 0.1 gives 3 seconds.
                duration = interval * diffValue;
            }

            _interval = interval;
            _currentInterval = _interval;

            if (maxDuration > 0f)
            {
                // Caps the total time: with the default cap of 1, that difference of 30 finishes
                // in 1 second, so each tick advances the value by 3.
                duration = Math.Min(duration, maxDuration);
            }

            _duration = duration;
            _currentDuration = 0f;
            _counting = true;
        }
        
        private void Update()
        {
            if (!_counting)
            {
                return;
            }

            if (_delay > 0f)
            {
                _delay -= Time.deltaTime;
                return;
            }

            _currentInterval -= Time.deltaTime;
            if (_currentInterval <= 0f)
            {
                _currentInterval = _interval;
                // Elapsed time grows by whole intervals, not real frame time. Lerp clamps the
                // fraction at 1, so the last tick lands exactly on the target; the int cast
                // truncates the values shown in between.
                _currentDuration += _interval;
                UpdateValue((int)Mathf.Lerp(_startValue, _targetValue, _currentDuration / _duration));

                if (_value == _targetValue)
                {
                    _counting = false;
                    LabelSettled();
                }
            }
        }

        private void UpdateValue(int value)
        {
            if (_value != value)
            {
                _value = value;
                _text.text = value.ToString();
                LabelUpdated();
            }
        }
    }
}
