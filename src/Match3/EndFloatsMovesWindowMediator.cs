/*
 * Links the floats-moves window to game signals. It shows the current game's tasks, fires
 * BuyFloatsMovesSignal on buy, and closes the window whenever a moves update arrives. Reject
 * closes the window first and then fires RejectFloatsMovesBuyingSignal. OnRemove removes every
 * listener that OnRegister added.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Match3
{
    public class EndFloatsMovesWindowMediator : Mediator<EndFloatsMovesWindow>
    {
        [Inject] private Game _game;
        [Inject] private BuyFloatsMovesSignal _buyFloatsMovesSignal;
        [Inject] private RejectFloatsMovesBuyingSignal _rejectFloatsMovesBuyingSignal;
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

        private void OnBuyButtonClicked()
        {
            // Buying does not close the window here; it closes only when MovesUpdateSignal reports
            // new moves.
            _buyFloatsMovesSignal.Fire();
        }

        private void OnRejectButtonClicked()
        {
            View.Close();

            _rejectFloatsMovesBuyingSignal.Fire();
        }
    }
}
