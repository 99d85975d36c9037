/*
 * Handles the offer window. Pressing buy only closes the window, and the handler is removed again
 * when the mediator goes away.
 */
namespace ObroMex.Meta
{
    public class OfferWindowMediator : Mediator<OfferWindow>
    {
        public override void OnRegister()
        {
            View.BuyButtonClicked += OnBuyButtonClicked;
        }

        public override void OnRemove()
        {
            View.BuyButtonClicked -= OnBuyButtonClicked;
        }

        private void OnBuyButtonClicked()
        {
            View.Close();
        }
    }
}
