/*
 * Registers the configured products with Unity IAP as consumables and keeps them as the game's
 * catalogue. The constructor starts store initialization. OnInitialized then links each
 * StoreProduct to the store's Product and fills in its localized price. Buy records one pending
 * product with its two callbacks. Whichever of ProcessPurchase or OnPurchaseFailed the store calls
 * next hands that product to the matching callback and clears the pending state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ObroMex
{
    /// <summary>
    /// The store front over Unity IAP. The products come from Config/Products; the store adds
    /// their localized prices when it is initialized.
    /// </summary>
    public class PurchaseManager : IPurchaseManager, IStoreListener
    {
        /// <summary>
        /// The Products array is kept by reference, so these same StoreProduct objects get Internal
        /// and LocalizedPrice set later.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public StoreProduct[] Products;
        }

        private readonly StoreProduct[] _products;

        /// <summary>
        /// Stays null until OnInitialized, so Initialized is false before that and every Buy fails.
        /// </summary>
        private IStoreController _storeController;

        private StoreProduct _pendingProduct;
        private Action<StoreProduct> _onSuccess;
        private Action<StoreProduct> _onFailure;

        public PurchaseManager(Settings settings)
        {
            _products = settings.Products;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in _products)
            {
                // Every product is registered as Consumable, whatever its StoreProductType.
                builder.AddProduct(product.ID, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public bool Initialized
        {
            get { return _storeController != null; }
        }

        public StoreProduct[] GetAllProducts()
        {
            return _products;
        }

        public StoreProduct[] GetProductsByType(StoreProductType type)
        {
            return _products.Where(product => product.ProductType == type).ToArray();
        }

        /// <summary>
        /// Calls exactly one of the callbacks: onSuccess once the store has charged, otherwise
        /// onFailure (also for an unknown product or an uninitialized store).
        /// </summary>
        public void Buy(string productId, Action<StoreProduct> onSuccess, Action<StoreProduct> onFailure)
        {
            var product = _products.FirstOrDefault(item => item.ID == productId);

            // Fails for an unknown id, where onFailure gets null. It also fails for a product the
            // store has not linked, which covers every product before initialization.
            if (product?.Internal == null)
            {
                onFailure(product);
                return;
            }

            _pendingProduct = product;
            _onSuccess = onSuccess;
            _onFailure = onFailure;

            _storeController.InitiatePurchase(product.Internal);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;

            foreach (var product in _products)
            {
                product.Internal = controller.products.WithID(product.ID);
                // A product the store did not return keeps Internal null and no price, so Buy
                // fails for it.
                product.LocalizedPrice = product.Internal != null ? product.Internal.metadata.localizedPriceString : null;
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("Store initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // The callback is read before ClearPending, so it can start a new Buy without its
            // callbacks being wiped.
            var onSuccess = _onSuccess;
            var product = _pendingProduct;
            ClearPending();

            onSuccess(product);
            // Complete tells Unity IAP the purchase is finished and need not be delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            var onFailure = _onFailure;
            var pendingProduct = _pendingProduct;
            ClearPending();

            onFailure(pendingProduct);
        }

        private void ClearPending()
        {
            _pendingProduct = null;
            _onSuccess = null;
            _onFailure = null;
        }
    }
}
