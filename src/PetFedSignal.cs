/*
 * Declares a Zenject signal that carries two int values as its payload.
 */
using Zenject;

public class PetFedSignal : Signal<int, int> { }
