/*
 * Declares a Zenject signal whose payload is a single World.
 */
using ObroMex.Meta;
using Zenject;

public class WorldLoadedSignal : Signal<World> { }
