/*
 * Declares a Zenject signal carrying a Decoration, a float and a bool.
 */
using ObroMex.Meta;
using Zenject;

public class ScaleDecorationSignal : Signal<Decoration, float, bool> { }
