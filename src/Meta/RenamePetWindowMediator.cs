/*
 * Prefills the rename window with the player's current pet name. When the rename button is pressed
 * it fires the new name as a signal and then closes the window.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class RenamePetWindowMediator : Mediator<RenamePetWindow>
    {
        [Inject]
        private Player _player;
        [Inject]
        private SetNewPetNameSignal _setNewPetNameSignal;

        public override void OnRegister()
        {
            // The handler is subscribed before the field is prefilled.
            View.RenamePetButtonClicked += OnRenamePetButtonClicked;
            View.InitializeByMediator(_player.PetName);
        }

        public override void OnRemove()
        {
            View.RenamePetButtonClicked -= OnRenamePetButtonClicked;
        }

        private void OnRenamePetButtonClicked(string newName)
        {
            _setNewPetNameSignal.Fire(newName);
            View.Close();
        }
    }
}
