/*
 * Declares a Zenject signal whose payload is a single Decoration.
 */
using ObroMex.Meta;
using Zenject;

public class DecorationAcquireDeclinedSignal : Signal<Decoration> { }
