/*
 * Only marks a booster as active when the field is idle and the player owns at least one; using it
 * up is left to the command that applies the booster.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ActivateBoosterCommand : ICommand<BoosterType>
    {
        [Inject]
        private Player _player;
        
        [Inject]
        private Game _game;

        [Inject]
        private ResetSelectionSignal _resetSelectionSignal;

        [Inject]
        private ResetHintSignal _resetHintSignal;

        [Inject]
        private BoosterLackSignal _boosterLackSignal;

        [Inject]
        private BoosterActivationSignal _boosterActivationSignal;
        
        public void Execute(BoosterType boosterType)
        {
            if (!_game.Started || _game.Finished ||
                _game.ActiveBooster != null || !_game.FieldAtRest())
            {
                return;
            }

            // The hint and selection are cleared before the stock check, so they are cleared even
            // when the player lacks the booster.
            _resetHintSignal.Fire();
            _resetSelectionSignal.Fire();

            if (_player.GetBoostersAmount(boosterType) < 1)
            {
                _boosterLackSignal.Fire(boosterType);
                return;
            }

            _game.ActiveBooster = boosterType;
            _boosterActivationSignal.Fire(_game.ActiveBooster.Value);
        }
    }
}
