/*
 * Declares a Zenject signal that carries a single int payload.
 */
using Zenject;

public class DecorationViewedSignal : Signal<int> { }
