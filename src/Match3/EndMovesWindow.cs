/*
 * Out-of-moves purchase window. From the MovesShopItem in its options, Initialize shows the price
 * and moves, plus one view per distinct bonus element and per distinct booster with its count. It
 * also wires buy and reject to events. The mediator afterwards calls InitializeByMediator with the
 * level's tasks. Template views from the prefab are reused for the first entry of each list and
 * cloned for the rest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class EndMovesWindowOptions : WindowOptions
    {
        public EndMovesWindowOptions()
        {
            Fixed = true;
            HardCurrencyOn = true;
        }

        public MovesShopItem ShopItem { get; set; }
    }

    public class EndMovesWindow : Window
    {
        private const string ShowSoundId = "out_of_moves_jingle";

        [SerializeField] private Text _priceLabel;
        [SerializeField] private Text _movesAmountLabel;
        [SerializeField] private Button _buyButton;
        [SerializeField] private Button _rejectButton;
        [SerializeField] private Text _goodsPlusLabel;
        [SerializeField] private WindowTaskView _taskView;
        [SerializeField] private EndMovesWindowBoosterView _boosterView;
        [SerializeField] private EndMovesWindowBonusElementView _bonusElementView;

        public event Action BuyButtonClicked = () => { };
        public event Action RejectButtonClicked = () => { };

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            var windowOptions = (EndMovesWindowOptions)options;
            var shopItem = windowOptions.ShopItem;

            _priceLabel.text = shopItem.Price.ToString();
            _movesAmountLabel.text = shopItem.Moves.ToString();
        
            // Duplicates become counts. For example, [Bomb2, Bomb2, Sun] yields Bomb2 with 2 and
            // Sun with 1, in order of first appearance.
            var groupedBonusElements = shopItem.BonusElementsTypes.GroupBy(type => type).Select(group => new { Type = group.Key, Count = group.Count() }).ToArray();
            // With no bonus elements the template is hidden rather than removed.
            if (groupedBonusElements.Length == 0)
            {
                _bonusElementView.gameObject.SetActive(false);
            }

            for (int i = 0; i < groupedBonusElements.Length; i++)
            {
                var bonusElementView = i == 0
                    ? _bonusElementView
                    : Instantiate(_bonusElementView, _bonusElementView.transform.parent.transform);

                bonusElementView.Initialize(groupedBonusElements[i].Type, groupedBonusElements[i].Count);
            }

            // Boosters are grouped the same way; a booster type that the booster view has no
            // sprite for throws inside its Initialize.
            var groupedBoosters = shopItem.BoostersTypes.GroupBy(type => type).Select(group => new { Type = group.Key, Count = group.Count() }).ToArray();
            if (groupedBoosters.Length == 0)
            {
                _boosterView.gameObject.SetActive(false);
            }

            for (var i = 0; i < groupedBoosters.Length; i++)
            {
                var boosterView = i == 0
                    ? _boosterView
                    : Instantiate(_boosterView, _boosterView.transform.parent.transform);

                boosterView.Initialize(groupedBoosters[i].Type, groupedBoosters[i].Count);
            }

            // The plus label is hidden only when there are neither bonus elements nor boosters.
            if (groupedBonusElements.Length == 0 && groupedBoosters.Length == 0)
            {
                _goodsPlusLabel.gameObject.SetActive(false);
            }

            _buyButton.onClick.AddListener(OnSubmit);
            _rejectButton.onClick.AddListener(OnReject);
        }

        public void InitializeByMediator(ITask[] tasks)
        {
            // The template shows the first task, and clones under its parent show the rest.
            for (int i = 0; i < tasks.Length; i++)
            {
                var taskView = i == 0
                    ? _taskView
                    : Instantiate(_taskView, _taskView.transform.parent.transform);

                taskView.Initialize(tasks[i]);
            }
        }

        private void OnSubmit()
        {
            BuyButtonClicked();    
        }

        private void OnReject()
        {
            RejectButtonClicked();
        }

        #region Overrides

        public override string ShowSound { get { return ShowSoundId; } }

        #endregion
    }
}
