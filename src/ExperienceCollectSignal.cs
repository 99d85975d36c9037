/*
 * Declares a Zenject signal carrying an int, a Vector2 and a callback.
 */
using Zenject;
using System;
using UnityEngine;

public class ExperienceCollectSignal : Signal<int, Vector2, Action> { }
