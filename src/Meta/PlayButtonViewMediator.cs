/*
 * Drives the play button. A click fires a prefetch request for the player's current level, and the
 * answer arrives later as a signal: a fetched level opens the launch window with its data, and a
 * fetching error opens the end-of-levels window. The mediator also updates the level label when
 * the level changes, flies collected booster bonuses to the button, and clears them when a world
 * loads.
 */
using Zenject;
using ObroMex.Match3;

namespace ObroMex.Meta
{
	public class PlayButtonViewMediator : Mediator<PlayButtonView>
	{
		[Inject]
		Player _player;
		[Inject]
		PrefetchLevelDataSignal _prefetchLevelDataSignal;
		[Inject]
		PushWindowSignal _pushWindowSignal;
		[Inject]
		PlayerLevelUpdateSignal _playerLevelUpdateSignal;
		[Inject]
		BoosterBonusCollectSignal _boosterBonusCollectSignal;
		[Inject]
		WorldLoadedSignal _worldLoadedSignal;
		[Inject]
		LevelFetchedSignal _levelFetchedSignal;
		[Inject]
		LevelFetchingErrorSignal _levelFetchingErrorSignal;

		public override void OnRegister()
		{
			_playerLevelUpdateSignal.Listen(View.UpdateLevel);
			_boosterBonusCollectSignal.Listen(OnBoosterBonusCollect);
			_worldLoadedSignal.Listen(OnWorldSwitched);
			_levelFetchedSignal.Listen(OnLevelFetched);
			_levelFetchingErrorSignal.Listen(OnLevelFetchingError);
			// The handler is subscribed before Initialize because the view binds the event's
			// handlers during that call.
			View.PlayButtonClicked += OnPlayButtonClicked;
			View.Initialize(_player.Level);
		}

		public override void OnRemove()
		{
			_playerLevelUpdateSignal.Unlisten(View.UpdateLevel);
			_boosterBonusCollectSignal.Unlisten(OnBoosterBonusCollect);
			_worldLoadedSignal.Unlisten(OnWorldSwitched);
			_levelFetchedSignal.Unlisten(OnLevelFetched);
			_levelFetchingErrorSignal.Unlisten(OnLevelFetchingError);
		}

		void OnBoosterBonusCollect(BaseFlyBonusView view)
		{
			// Booster bonuses are given no completion action.
			View.CollectBonus(view, null);
		}

		void OnWorldSwitched(World world)
		{
			View.HideAllBonuses();
		}

		void OnLevelFetched(Level levelData)
		{
			_pushWindowSignal.Fire(typeof(LaunchLevelWindow), new LaunchLevelWindowOptions() {
				LevelData = levelData
			});
		}

		void OnLevelFetchingError()
		{
			_pushWindowSignal.Fire(typeof(EndLevelsWindow), new EndLevelsWindowOptions());
		}

		void OnPlayButtonClicked()
		{
			// No window opens here. One opens only when LevelFetchedSignal or
			// LevelFetchingErrorSignal arrives.
			_prefetchLevelDataSignal.Fire(_player.Level);
		}
	}
}
