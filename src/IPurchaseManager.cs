/*
 * Declares a store: list products, filter by type, and buy with callbacks.
 */
using System;

namespace ObroMex
{
    public interface IPurchaseManager
    {
        bool Initialized { get; }

        StoreProduct[] GetAllProducts();

        StoreProduct[] GetProductsByType(StoreProductType type);

        void Buy(string productId, Action<StoreProduct> onSuccess, Action<StoreProduct> onFailure);
    }
}
