/*
 * Lets a bot play one move whenever the field is at rest and the game is still running. Moves come
 * from MovesFinder and are chosen in a fixed order: first a Sun swap that triggers reactions, then
 * any toggle move, then a plain matching swap with the largest match. Within each choice, the move
 * is picked at random.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class MakeMoveWithBotCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private MovesFinder _movesFinder;
        [Inject] private MakeSwapMoveSignal _makeSwapMoveSignal;
        [Inject] private MakeToggleMoveSignal _makeToggleMoveSignal;

        public void Execute() {
            if (!_game.BotEnabled || _game.Finished || !_game.FieldAtRest()) return;

            // Moves is reset to 100 on each call, so the bot is not stopped by the level's move
            // count.
            _game.Moves = 100;

            var moves = _movesFinder.FindPossibleMoves().ToArray();

            // Find good moves
            var sunMoves = moves.Where(move => move.Type == MoveType.Swap && move.Reactions.Length > 0 && move.Slots.First().Element is Sun).ToArray();

            if (sunMoves.Length > 0) {
                var resultMove = sunMoves[Random.Range(0, sunMoves.Length)];
                _makeSwapMoveSignal.Fire(resultMove.Slots);
                return;
            }

            var toggleMoves = moves.Where(move => move.Type == MoveType.Toggle).ToArray();

            if (toggleMoves.Length > 0) {
                var resultMove = toggleMoves[Random.Range(0, toggleMoves.Length)];
                _makeToggleMoveSignal.Fire(resultMove.Slots.First());
                return;
            }

            // Swaps are grouped by their largest match and only the top group is kept. If the best
            // matches are 3, 5 and 5 slots, one of the two 5-slot moves is picked.
            var matchMoves = moves.
                Where(move => move.Type == MoveType.Swap && move.Matches.Length > 0 && move.Reactions.Length == 0).
                GroupBy(move => move.Matches.Max(match => match.Slots.Length)).
                OrderByDescending(group => group.Key).
                FirstOrDefault();

            // When no move qualifies, the bot does nothing on this call.
            if (matchMoves != null) {
                var mergedMatchMoves = matchMoves.ToArray();
                var resultMove = mergedMatchMoves[Random.Range(0, mergedMatchMoves.Length)];
                _makeSwapMoveSignal.Fire(resultMove.Slots);
            }
        }
    }
}
