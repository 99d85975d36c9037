/*
 * Turns the health store's buy click into a BuyLivesSignal and then closes the window; the handler
 * is unsubscribed when the mediator is removed.
 */
using Zenject;

namespace ObroMex
{
    public class HealthStoreWindowMediator : Mediator<HealthStoreWindow>
    {
        [Inject]
        private BuyLivesSignal _buyLivesSignal;

        public override void OnRegister ()
        {
            View.BuyButtonClicked += OnBuyButtonClicked;
        }

        public override void OnRemove ()
        {
            View.BuyButtonClicked -= OnBuyButtonClicked;
        }

        private void OnBuyButtonClicked ()
        {
            _buyLivesSignal.Fire();
            View.Close();
        }
    }
}
