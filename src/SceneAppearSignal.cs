using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired once a newly loaded scene is alone on screen, after the scene it replaced is unloaded.
    /// </summary>
    public class SceneAppearSignal : Signal
    {
    }
}
