using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the id of the store product to buy.
    /// </summary>
    public class BuyStoreProductSignal : Signal<string>
    {
    }
}
