/*
 * Connects the store window to the player, the purchase manager and the signals. On registration
 * it reads all products, marks as bought those with a saved PlayerPrefs key, and initializes the
 * view. A purchase request closes the window, then fires the buy signal or, if the purchase
 * manager is not initialized, pushes an alert asking the player to check the connection.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class GameStoreWindowMediator : Mediator<GameStoreWindow>
    {
        [Inject]
        private Player _player;

        [Inject]
        private IPurchaseManager _purchaseManager;

        [Inject]
        private BuyStoreProductSignal _buyStoreProductSignal;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        /// <summary>
        /// Format for the PlayerPrefs key whose presence alone marks a product as bought; an ID of
        /// 7 gives "purchased_item_7".
        /// </summary>
        private const string PlayerPrefsKey = "purchased_item_{0}";
        
        public override void OnRegister ()
        {
            View.PurchaseRequested += OnPurchaseRequested;

            var products = _purchaseManager.GetAllProducts();

            var purchasedProducts = products.Select(product => product.ID)
                .Where(productId => PlayerPrefs.HasKey(string.Format(PlayerPrefsKey, productId))).ToArray();
            
            View.InitializeByMediator(_player.HardCurrency, products, purchasedProducts);
        }

        public override void OnRemove ()
        {
        }
        
        private void OnPurchaseRequested (string productId)
        {
            // The window closes in both branches, before any purchase result is known.
            View.Close();
            
            if (_purchaseManager.Initialized)
                _buyStoreProductSignal.Fire(productId);
            else
                _pushWindowSignal.Fire(typeof(AlertWindow), new AlertWindowOptions{Message = T.GetString("Please check your internet connection\nand try again")});
        }
    }
}
