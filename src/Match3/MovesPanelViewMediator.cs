/*
 * Keeps the moves panel in step with the game: it seeds the view from the game's current move
 * count, then forwards each moves update signal until removal.
 */
using Zenject;


namespace ObroMex.Match3 {
    public class MovesPanelViewMediator : Mediator<MovesPanelView> {
        [Inject]
        private Game _game;
        [Inject]
        private MovesUpdateSignal _movesUpdateSignal;

        public override void OnRegister () {
            _movesUpdateSignal.Listen (View.UpdateMoves);

            // Listening starts before the initial value is shown.
            View.Initialize (_game.Moves);
        }

        public override void OnRemove () {
            _movesUpdateSignal.Unlisten (View.UpdateMoves);
        }
    }
}
