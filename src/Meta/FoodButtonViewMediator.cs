/*
 * Shows the food button only while the player's pet is hungry: a click fires FeedPetSignal, and
 * PetFedSignal hides the button again.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class FoodButtonViewMediator : Mediator<FoodButtonView>
    {
        [Inject] private Player _player;
        [Inject] private FeedPetSignal _feedPetSignal;
        [Inject] private PetFedSignal _petFedSignal;

        public override void OnRegister()
        {
            _petFedSignal.Listen(OnPetFed);

            // Added before Initialize, which binds the button to the event's current delegate.
            View.FoodButtonClicked += _feedPetSignal.Fire;

            View.Initialize(_player.PetIsHungry());
        }

        public override void OnRemove()
        {
            _petFedSignal.Unlisten(OnPetFed);
        }

        /// <summary>
        /// The currency amounts from the signal are not used here; any feeding hides the button.
        /// </summary>
        private void OnPetFed(int softCurrency, int hardCurrency)
        {
            View.UpdateActive(false);
        }
    }
}
