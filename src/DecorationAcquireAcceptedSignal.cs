/*
 * Declares a Zenject signal carrying a Decoration and a two-Vector2 callback.
 */
using ObroMex.Meta;
using Zenject;
using UnityEngine;
using System;

public class DecorationAcquireAcceptedSignal : Signal<Decoration, Action<Vector2, Vector2>> { }
