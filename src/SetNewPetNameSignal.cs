using Zenject;

/// <summary>
/// Carries the pet's new name as typed by the player.
/// </summary>
public class SetNewPetNameSignal : Signal<string> { }
