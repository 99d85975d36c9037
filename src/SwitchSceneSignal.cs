using System;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the scene to switch to, a callback run while neither the old nor the new scene is
    /// loaded, and the extra bindings for the new scene's container.
    /// </summary>
    public class SwitchSceneSignal : Signal<string, Action, Action<DiContainer>>
    {
    }
}
