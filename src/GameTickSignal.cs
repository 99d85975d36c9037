using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired every frame by the scene's SignalsKernel.
    /// </summary>
    public class GameTickSignal : Signal
    {
    }
}
