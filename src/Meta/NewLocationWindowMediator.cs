/*
 * Turns the new location window's unlock press into a load of that world. It reads the world id
 * back from the window options and then closes the window.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class NewLocationWindowMediator : Mediator<NewLocationWindow>
    {
        [Inject]
        private MetaGame _metaGame;
        [Inject]
        private LoadWorldSignal _loadWorldSignal;

        public override void OnRegister()
        {
            View.UnlockButtonClicked += OnUnlockButtonClicked;
        }

        public override void OnRemove()
        {
            View.UnlockButtonClicked -= OnUnlockButtonClicked;
        }

        /// <summary>
        /// The signal fires before the window closes, which is the reverse of the order used in the
        /// locations window mediator.
        /// </summary>
        private void OnUnlockButtonClicked()
        {
            var options = (NewLocationWindowOptions)View.Options;
            _loadWorldSignal.Fire(options.World.Id);
            View.Close();
        }
    }
}
