using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the bound command buys lives with hard currency.
    /// </summary>
    public class BuyLivesSignal : Signal
    {
    }
}
