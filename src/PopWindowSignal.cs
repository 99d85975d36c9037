using System;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the window type to close; null closes the window on top of the stack.
    /// </summary>
    public class PopWindowSignal : Signal<Type>
    {
    }
}
