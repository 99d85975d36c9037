/*
 * Hint kinds: Simple is 0 and Swap is 1, by declaration order.
 */
namespace ObroMex.Match3 {
    public enum HintType
    {
        Simple,
        Swap
    }
}
