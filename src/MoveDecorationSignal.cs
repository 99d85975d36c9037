/*
 * Declares a Zenject signal carrying a Decoration, a Vector2 and a bool.
 */
using ObroMex.Meta;
using Zenject;
using UnityEngine;

public class MoveDecorationSignal : Signal<Decoration, Vector2, bool> { }
