/*
 * Builds the pre-level window: the caption, task previews and three start-booster toggles.
 * Initialize reads the level from LaunchLevelWindowOptions. InitializeByMediator then sets each
 * booster's count, lock state and preselection. Button presses come back out as events:
 * StartGameRequested with the selected boosters, RejectButtonClicked, and BoosterPurchaseRequested
 * with a type. UpdateBoostersAmount forwards later count changes to the matching booster view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace ObroMex.Match3
{
    /// <summary>
    /// Options for the launch window, which hide the rest of the UI by default.
    /// </summary>
    public class LaunchLevelWindowOptions : WindowOptions
    {
        public LaunchLevelWindowOptions()
        {
            UIHiding = true;
        }
        
        public Level LevelData { get; set; }
    }

    public class LaunchLevelWindow : Window
    {
        public event Action<BoosterType[]> StartGameRequested = a => { };

        public event Action RejectButtonClicked = () => { };

        public event Action<BoosterType> BoosterPurchaseRequested = a => { };
        
        [SerializeField]
        private Button _submitButton;

        [SerializeField]
        private Button _rejectButton;

        [SerializeField]
        private Text _captionLabel;

        [SerializeField]
        private LaunchLevelWindowBoosterButtonView _startWithBombsBoosterButtonView;

        [SerializeField]
        private LaunchLevelWindowBoosterButtonView _startWithSunBoosterButtonView;

        [SerializeField]
        private LaunchLevelWindowBoosterButtonView _startWithSunAndBombsButtonView;

        [SerializeField]
        private LaunchLevelWindowTaskView _taskView;
        
        private int _lockAmount;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);
            
            // The cast requires the window to be opened with LaunchLevelWindowOptions, otherwise
            // it throws InvalidCastException.
            var launchLevelWindowOptions = (LaunchLevelWindowOptions) Options;
            _captionLabel.text = T.GetString("Level {0}", launchLevelWindowOptions.LevelData.Id);

            var tasks = launchLevelWindowOptions.LevelData.Data.Tasks;
            for (int i = 0; i < tasks.Length; ++i)
            {
                // Task 0 uses the serialized view, and each further task clones it into the same
                // parent.
                var instance = i == 0
                    ? _taskView
                    : Instantiate(_taskView, _taskView.transform.parent.transform);
                
                instance.Initialize(tasks[i]);
            }

            _submitButton.onClick.AddListener(OnSubmit);
            _rejectButton.onClick.AddListener(() => RejectButtonClicked());
        }

        /// <summary>
        /// boostersAmount must hold an entry for all three types, or the indexer throws
        /// KeyNotFoundException. A type missing from availableBoosters is locked, and a type found
        /// in preselectedBoosters starts selected.
        /// </summary>
        public void InitializeByMediator(Dictionary<BoosterType, int> boostersAmount, BoosterType[] availableBoosters, BoosterType[] preselectedBoosters)
        {
            var boosterTypes = new[] {BoosterType.StartWithBombs, BoosterType.StartWithSun, BoosterType.StartWithSunAndBombs};
            foreach (var type in boosterTypes)
            {
                InitializeBooster(type, boostersAmount[type], Array.IndexOf(availableBoosters, type) < 0,
                    Array.IndexOf(preselectedBoosters, type) >= 0);
            }
        }

        private void InitializeBooster(BoosterType type, int amount, bool locked, bool preselected)
        {
            var view = GetBoosterButtonViewByType(type);
            if (view == null)
            {
                return;
            }

            view.Initialize(amount, locked, preselected);

            // The lambda captures type, so a purchase request from any button reports which
            // booster it belongs to.
            view.PurchaseRequested += () => BoosterPurchaseRequested(type);
        }
        
        /// <summary>
        /// Types without a booster view are ignored.
        /// </summary>
        public void UpdateBoostersAmount(BoosterType type, int amount)
        {
            var view = GetBoosterButtonViewByType(type);
            if (view == null)
            {
                return;
            }

            view.UpdateBoostersAmount(amount);
        }
        
        /// <summary>
        /// Selected boosters are collected in a fixed order. For example, bombs plus sun-and-bombs
        /// selected gives [StartWithBombs, StartWithSunAndBombs], and nothing selected gives an
        /// empty array.
        /// </summary>
        private void OnSubmit()
        {
            var boosters = new List<BoosterType>();
            if (_startWithBombsBoosterButtonView.Selected)
            {
                boosters.Add(BoosterType.StartWithBombs);
            }

            if (_startWithSunBoosterButtonView.Selected)
            {
                boosters.Add(BoosterType.StartWithSun);
            }
            
            if (_startWithSunAndBombsButtonView.Selected)
            {
                boosters.Add(BoosterType.StartWithSunAndBombs);
            }
            
            StartGameRequested(boosters.ToArray());
        }

        private LaunchLevelWindowBoosterButtonView GetBoosterButtonViewByType(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.StartWithBombs:
                    return _startWithBombsBoosterButtonView;
                case BoosterType.StartWithSun:
                    return _startWithSunBoosterButtonView;
                case BoosterType.StartWithSunAndBombs:
                    return _startWithSunAndBombsButtonView;
                // Any other booster type has no view here, and callers treat null as "skip".
                default:
                    return null;
            }
        }
    }
}
