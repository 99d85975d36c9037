/*
 * Connects the end-of-moves window to the game. It lists the current tasks, fires BuyMovesSignal
 * on buy and closes on any MovesUpdateSignal. Reject closes the window before firing
 * RejectMovesBuyingSignal, and OnRemove drops every subscription made in OnRegister.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Match3
{
    public class EndMovesWindowMediator : Mediator<EndMovesWindow>
    {
        [Inject] private Game _game;
        [Inject] private BuyMovesSignal _buyMovesSignal;
        [Inject] private RejectMovesBuyingSignal _rejectMovesBuyingSignal;
        [Inject] private MovesUpdateSignal _movesUpdateSignal;

        public override void OnRegister()
        {
            _movesUpdateSignal.Listen(OnMovesUpdate);
            View.BuyButtonClicked += OnBuyButtonClicked;
            View.RejectButtonClicked += OnRejectButtonClicked;

            View.InitializeByMediator(_game.Tasks.ToArray());
        }

        public override void OnRemove()
        {
            _movesUpdateSignal.Unlisten(OnMovesUpdate);
            View.BuyButtonClicked -= OnBuyButtonClicked;
            View.RejectButtonClicked -= OnRejectButtonClicked;
        }

        private void OnMovesUpdate(int moves)
        {
            View.Close();
        }

        /// <summary>
        /// The window stays open after a buy click until a moves update arrives.
        /// </summary>
        private void OnBuyButtonClicked()
        {
            _buyMovesSignal.Fire();
        }

        private void OnRejectButtonClicked()
        {
            View.Close();

            _rejectMovesBuyingSignal.Fire();
        }
    }
}
