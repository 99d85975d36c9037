using System;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the window type to open and its options; the windows manager creates and shows the
    /// window.
    /// </summary>
    public class PushWindowSignal : Signal<Type, WindowOptions>
    {
    }
}
