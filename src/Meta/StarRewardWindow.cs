/*
 * Shows the reward for reaching a star count: the star number, any hard currency, and one entry
 * per distinct booster type with its count. The whole view is built once in Initialize from
 * StarRewardWindowOptions. A submit click is only re-raised as an event for the mediator to act
 * on.
 */
using System;
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta {
    public class StarRewardWindowOptions : WindowOptions {
        public int Star { get; set; }
        public StarReward StarReward { get; set; }

        public StarRewardWindowOptions() {
            Fixed = true;
        }
    }

    public class StarRewardWindow : Window {
        #region Events

        public event Action SubmitButtonClicked = () => { };

        #endregion

        #region Inspector

        [SerializeField] private Button _submitButton;
        [SerializeField] private GameObject _starView;
        [SerializeField] private GameObject _awardView;
        [SerializeField] private StarRewardWindowBoosterView _boosterView;
        [SerializeField] private GameObject _hardCurView;
        [SerializeField] private Text _hardCurLabel;
        [SerializeField] private Text _starLabel;

        #endregion
        
        public override void Initialize(WindowOptions options) {
            base.Initialize(options);

            // A direct cast, so any other options type throws InvalidCastException here.
            var starOptions = (StarRewardWindowOptions)options;
            var starReward = starOptions.StarReward;

            _starLabel.text = starOptions.Star.ToString();

            // With nothing to award, the award block is hidden and the star view is moved to y = 0
            // in its parent, keeping x and z.
            if (starReward.HardCurrency == 0 && starReward.BoostersTypes.Length == 0) {
                _awardView.SetActive(false);
                Vector3 starViewPosition = _starView.transform.localPosition;
                starViewPosition.y = 0;
                _starView.transform.localPosition = starViewPosition;
            }
            else {
                if (starReward.HardCurrency == 0) {
                    _hardCurView.SetActive(false);
                }
                else {
                    _hardCurLabel.text = starReward.HardCurrency.ToString();
                }

                // Duplicate types are counted in first-seen order, e.g. [A, B, A] gives A with 2,
                // then B with 1.
                var boosterCountPerType = starReward.BoostersTypes
                                                    .GroupBy(type => type)
                                                    .Select(@group =>
                                                        new { Type = @group.Key, Count = @group.Count() })
                                                    .ToArray();

                // Reached only when hard currency is nonzero, so the booster slot is hidden and
                // the currency is shown alone.
                if (boosterCountPerType.Length == 0) {
                    _boosterView.gameObject.SetActive(false);
                }

                for (int i = 0; i < boosterCountPerType.Length; i++) {
                    // The first group reuses the view placed in the scene, and each further group
                    // clones it under the same parent, so three groups give three entries.
                    var boosterView = i == 0
                                          ? _boosterView
                                          : Instantiate(_boosterView,
                                                        _boosterView.transform.parent
                                                                    .transform);

                    boosterView.Initialize(boosterCountPerType[i].Type,
                                           boosterCountPerType[i].Count);
                }
            }

            _submitButton.onClick.AddListener(OnSubmit);
        }

        private void OnSubmit() {
            SubmitButtonClicked();
        }
    }
}
