/*
 * Signal carrying the callback that performs the scene switch when the player proceeds.
 */
using System;
using Zenject;

namespace ObroMex
{
    public class PreloadingCompleteSignal : Signal<Action>
    {
    }
}
