/*
 * When the locations button is clicked, opens the locations window with the player's current world
 * and star count. The handler is attached before Initialize because the view binds the event's
 * handlers during that call.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
	public class LocationsButtonViewMediator : Mediator<LocationsButtonView>
	{
		[Inject]
		Player _player;
		[Inject]
		PushWindowSignal _pushWindowSignal;

		public override void OnRegister()
		{
			View.LocationsButtonClicked += OnLocationsButtonClicked;
			View.Initialize();
		}

		void OnLocationsButtonClicked()
		{
			_pushWindowSignal.Fire(typeof(LocationsWindow), new LocationsWindowOptions() {
				CurrentWorldId = _player.CurrentWorld,
				Stars = _player.Stars,
			});
		}
	}
}
