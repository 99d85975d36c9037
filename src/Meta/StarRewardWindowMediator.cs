/*
 * On submit, reads the star from the window's own options, fires the accrue signal with it, then
 * closes the window. The submit event is subscribed only while the mediator is registered.
 */
using Zenject;

namespace ObroMex.Meta {
    public class StarRewardWindowMediator : Mediator<StarRewardWindow> {
        #region Injects

        [Inject] private MetaGame _metaGame;

        [Inject] private AccrueStarRewardSignal _accrueStarRewardSignal;

        #endregion

        #region Life cycle methods

        public override void OnRegister() {
            View.SubmitButtonClicked += OnSubmitButtonClicked;
        }

        public override void OnRemove() {
            View.SubmitButtonClicked -= OnSubmitButtonClicked;
        }

        #endregion

        #region Private methods

        private void OnSubmitButtonClicked() {
            var options = (StarRewardWindowOptions)View.Options;
            
            _accrueStarRewardSignal.Fire(options.Star);

            View.Close();
        }

        #endregion
    }
}
