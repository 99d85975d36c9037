/*
 * Reports app activation to the Facebook SDK, but only after the SDK is initialized; before that
 * the command does nothing.
 */
using Facebook.Unity;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Активация Facebook'а
    /// </summary>
    public class ActivateFacebookCommand : ICommand
    {
        [Inject]
        private Player _player;

        public void Execute()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }
    }
}
