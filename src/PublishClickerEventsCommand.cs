using ObroMex.Clicker;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Выгрузка событий Clicker'а.
    /// </summary>
    public class PublishClickerEventsCommand : ICommand
    {
        [Inject]
        private ClickerEvents _clicker;

        /// <summary>
        /// Async void: publish errors are not returned to the caller.
        /// </summary>
        public async void Execute()
        {
            // Есть подключение к интернету https://docs.unity3d.com/ScriptReference/NetworkReachability.html
            if (Application.internetReachability != NetworkReachability.NotReachable &&
                // В данный момент не происходит загрузки
                !_clicker.PublicationInProgress &&
                // Число неудачных выгрузок не превышает допустимого
                _clicker.PublicationFailuresCount <= 3)
            {
                // Publishes only when online, idle, and after at most three failures, sending up
                // to 500 events.
                await _clicker.Publish(500);
            }
        }
    }
}
