/*
 * Fills the level-complete window and handles its closing. On registration it passes the player's
 * stars and at most three decorations whose AccessLevel equals the player's level. On submit it
 * closes the window and fires SwitchToLobbySignal with a win that carries the total reward.
 */
using GameModel;
using ObroMex.Meta;
using System.Linq;
using Zenject;

namespace ObroMex.Match3
{
	public class CompleteLevelWindowMediator : Mediator<CompleteLevelWindow>
	{
		[Inject] private Player _player;
		[Inject] private MetaGameSettings _metaGameSettings;
		[Inject] private SwitchToLobbySignal _switchToLobbySignal;

		public override void OnRegister()
		{
			View.SubmitButtonClicked += OnSubmit;

			var unlockedDecorations = _metaGameSettings.Decorations.Where(decoration => decoration.AccessLevel == _player.Level).Take(3).ToArray();

			View.InitializeByMediator(_player.Stars, unlockedDecorations);
		}

		public override void OnRemove()
		{
			View.SubmitButtonClicked -= OnSubmit;
		}

		private void OnSubmit()
		{
			View.Close();

			var windowOptions = (CompleteLevelWindowOptions)View.Options;

			_switchToLobbySignal.Fire(new GameResult()
			{
				Win = true,
				SoftCurrencyReward = windowOptions.TotalReward
			});
		}
	}
}
