/*
 * Out-of-moves offer window. Its options carry a FloatsMovesShopItem and a StandartMoves count.
 * Initialize fills the price and moves labels and wires the buy and reject buttons to their
 * events. The mediator then adds one task view per level task. The events are only raised here;
 * what they do is decided by the mediator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class EndFloatsMovesWindowOptions : WindowOptions
    {
        public EndFloatsMovesWindowOptions()
        {
            Fixed = true;
            HardCurrencyOn = true;
        }

        public FloatsMovesShopItem ShopItem { get; set; }

		public int StandartMoves { get; set; }
    }

    public class EndFloatsMovesWindow : Window
    {
        private const string ShowSoundId = "out_of_moves_jingle";

        [SerializeField] private Text _priceLabel;
        [SerializeField] private Transform _plusLabel;
        [SerializeField] private Transform _movesView;
        [SerializeField] private Text _movesAmountLabel;
        [SerializeField] private Button _buyButton;
        [SerializeField] private Button _rejectButton;
        [SerializeField] private WindowTaskView _taskView;

        public event Action BuyButtonClicked = () => { };
        public event Action RejectButtonClicked = () => { };

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            var windowOptions = (EndFloatsMovesWindowOptions)options;
            var shopItem = windowOptions.ShopItem;

            _priceLabel.text = shopItem.Price.ToString();
            _movesAmountLabel.text = shopItem.Moves.ToString();
			// The moves view and the plus sign appear only when StandartMoves is positive; at zero
			// or below both are hidden.
			_movesView.gameObject.SetActive(windowOptions.StandartMoves > 0);
			_plusLabel.gameObject.SetActive(windowOptions.StandartMoves > 0);
			_movesAmountLabel.text = windowOptions.StandartMoves.ToString();

			_buyButton.onClick.AddListener(OnSubmit);
			_rejectButton.onClick.AddListener(OnReject);
        }

        public void InitializeByMediator(ITask[] tasks)
        {
            // The first task reuses the template view, and each later task gets a clone under the
            // template's parent. An empty array leaves the template unchanged.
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
