using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired after any purchase with in-game currency succeeds.
    /// </summary>
    public class ItemBoughtSignal : Signal
    {
    }
}
