/*
 * Declares a Zenject signal that carries a Decoration together with a bool.
 */
using ObroMex.Meta;
using Zenject;

public class ReflectDecorationSignal : Signal<Decoration, bool> { }
