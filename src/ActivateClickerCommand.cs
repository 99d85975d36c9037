/*
 * Sends a login event with the player's cohort to the shared Clicker event queue each time it
 * runs; both collaborators come from Zenject field injection.
 */
using UnityEngine;
using Zenject;
using ObroMex.Clicker;

namespace ObroMex
{
    /// <summary>
    /// Активация коммуналки Clicker'а
    /// </summary>
    public class ActivateClickerCommand : ICommand
    {
        [Inject]
        private Player _player;

        [Inject]
        private ClickerEvents _clicker;

        public void Execute()
        {
            _clicker.PushEvent(new LoginEvent
            {
                Cohort = _player.Cohort
            });
        }
    }
}
