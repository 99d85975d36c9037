/*
 * Store product kinds, valued 0 to 2 in declaration order.
 */
namespace ObroMex
{
    public enum StoreProductType
    {
        Currency,
        Kit,
        Offer
    }
}
