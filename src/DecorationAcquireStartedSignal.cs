/*
 * Declares a Zenject signal carrying a Decoration, an int and two callbacks.
 */
using ObroMex.Meta;
using Zenject;
using System;

public class DecorationAcquireStartedSignal : Signal<Decoration, int, Action, Action> { }
