/*
 * Starts Facebook SDK initialization and reports app activation from the completion callback, so
 * activation only happens once initialization has finished.
 */
using Facebook.Unity;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Инициализация FB.
    /// </summary>
    public class InitializeFacebookCommand : ICommand
    {
        [Inject]
        private Player _player;

        public void Execute()
        {
            FB.Init(OnInitComplete);
        }

        private void OnInitComplete()
        {
            FB.ActivateApp();
        }
    }
}
