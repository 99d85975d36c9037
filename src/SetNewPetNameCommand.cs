/*
 * Stores the new pet name on the player and announces the stored value through the update signal.
 * It then saves the profile by calling SavePlayerProfileCommand directly, not by firing its
 * signal.
 */
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Sets new pet name for player
    /// </summary>
    public class SetNewPetNameCommand : ICommand<string>
    {
        [Inject] 
        private Player _player;
        
        [Inject] 
        private PetNameUpdateSignal _petNameUpdateSignal;
        
        [Inject] 
        private SavePlayerProfileCommand _savePlayerProfileCommand;
        
        public void Execute(string newPetName)
        {
            _player.PetName = newPetName;
            
            _petNameUpdateSignal.Fire(_player.PetName);
            
            _savePlayerProfileCommand.Execute();
        }
    }
}
