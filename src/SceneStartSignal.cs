using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired once per scene by that scene's SignalsKernel when it starts; each scene binds its own
    /// start commands.
    /// </summary>
    public class SceneStartSignal : Signal
    {
    }
}
