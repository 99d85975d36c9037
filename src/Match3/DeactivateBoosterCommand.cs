/*
 * Turns off the active booster, if there is one, and announces which booster was turned off.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class DeactivateBoosterCommand : ICommand
    {
        [Inject]
        private Game _game;

        [Inject]
        private BoosterDeactivationSignal _boosterDeactivationSignal;
        
        public void Execute()
        {
            if (_game.ActiveBooster is BoosterType boosterType)
            {
                _game.ActiveBooster = null;
                _boosterDeactivationSignal.Fire(boosterType);
            }
        }
    }
}
