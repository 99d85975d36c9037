/*
 * Spends one move. Moves drops by one but stays at zero once it gets there, MadeMoves always
 * grows, and the new Moves value is broadcast.
 */
using System;
using Zenject;

namespace ObroMex.Match3
{
    public class TakeMoveCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private MovesUpdateSignal _movesUpdateSignal;

        public void Execute()
        {
            _game.Moves = Math.Max(0, _game.Moves - 1);
            _game.MadeMoves += 1;
            _movesUpdateSignal.Fire(_game.Moves);
        }
    }
}
