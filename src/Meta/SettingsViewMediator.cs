/*
 * Opens the settings window when the settings button is clicked. It subscribes before calling
 * Initialize so that the view binds the handler.
 */
using Zenject;

namespace ObroMex.Meta
{
	public class SettingsViewMediator : Mediator<SettingsView>
	{
		[Inject]
		PushWindowSignal _pushWindowSignal;

		public override void OnRegister()
		{
			View.MenuButtonClicked += OnMenuButtonClicked;
			View.Initialize();
		}

		void OnMenuButtonClicked()
		{
			_pushWindowSignal.Fire(typeof(SettingsWindow), WindowOptions.Empty);
		}
	}
}
