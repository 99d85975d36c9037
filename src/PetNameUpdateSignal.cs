using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the pet's new name.
    /// </summary>
    public class PetNameUpdateSignal : Signal<string>
    {
    }
}
