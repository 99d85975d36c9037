/*
 * Fills the locations window from its options and the world prototype list. A switch request
 * closes the window and then fires the world load signal.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class LocationsWindowMediator : Mediator<LocationsWindow>
    {
        [Inject]
        private MetaGame _metaGame;
        [Inject]
        private LoadWorldSignal _loadWorldSignal;

        public override void OnRegister()
        {
            // Options must be a LocationsWindowOptions, or the cast throws InvalidCastException.
            var options = (LocationsWindowOptions)View.Options;
            View.InitializeByMediator(options.CurrentWorldId, options.Stars, _metaGame.WorldPrototypes);
            View.SwitchWorldButtonClicked += OnSwitchWorldButtonClicked;
        }

        public override void OnRemove()
        {
        }

        private void OnSwitchWorldButtonClicked(int worldId)
        {
            View.Close();
            _loadWorldSignal.Fire(worldId);
        }
    }
}
