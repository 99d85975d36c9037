/*
 * Connects a BuyBoosterWindow to game signals. On registration it finds the shop item for the
 * booster type in the window options and fills the view. A buy click fires BuyBoosterSignal with
 * that type, and any booster update closes the window. OnRemove undoes both subscriptions.
 */
using Zenject;
using System.Linq;

namespace ObroMex.Match3
{
    public class BuyBoosterWindowMediator : Mediator<BuyBoosterWindow>
    {
        [Inject] private GameSettings _gameSettings;
        [Inject] private BuyBoosterSignal _buyBoosterSignal;
        [Inject] private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;

        public override void OnRegister()
        {
            _playerBoostersUpdateSignal.Listen(OnBoostersUpdate);
			View.BuyButtonClicked += OnBuyButtonClicked;

            var windowOptions = (BuyBoosterWindowOptions) View.Options;

            // First throws if no shop item in the settings has the requested booster type.
            var shopItem = _gameSettings.BoostShopItems.First(item => item.BoosterType == windowOptions.Type);
            
            View.InitializeByMediator(shopItem);
        }

        public override void OnRemove()
        {
            _playerBoostersUpdateSignal.Unlisten(OnBoostersUpdate);
            View.BuyButtonClicked -= OnBuyButtonClicked;
        }

        /// <summary>
        /// Closes on any booster update, whatever its type or amount.
        /// </summary>
        private void OnBoostersUpdate(BoosterType type, int amount)
        {
            View.Close();
        }

        private void OnBuyButtonClicked()
        {
            var windowOptions = (BuyBoosterWindowOptions) View.Options;

            _buyBoosterSignal.Fire(windowOptions.Type);
        }
    }
}
