/*
 * Links lobby-wide signals to windows and to the meta game view. A lack of soft currency, hard
 * currency or health opens the matching store window. A bought item plays a sound, and a loaded
 * world switches the view. Each scene appearance after a won game pushes one window per unlocked
 * booster. An earned star can push a star-reward window and a new-location window. OnRemove
 * unlistens every handler that OnRegister added.
 */
using System;
using Zenject;
using ObroMex.Match3;

namespace ObroMex.Meta
{
	public class MetaGameViewMediator : Mediator<MetaGameView>
	{
		[Inject]
		MetaGame _metaGame;
		[Inject]
		Player _player;
		[Inject]
		PushWindowSignal _pushWindowSignal;
		[Inject]
		SceneAppearSignal _sceneAppearSignal;
		[Inject]
		SoftCurrencyLackSignal _softCurrencyLackSignal;
		[Inject]
		HardCurrencyLackSignal _hardCurrencyLackSignal;
		[Inject]
		PlayerHealthLackSignal _playerHealthLackSignal;
		[Inject]
		ItemBoughtSignal _itemBoughtSignal;
		[Inject]
		WorldLoadedSignal _worldLoadedSignal;
		[Inject]
		StarEarnedSignal _starEarnedSignal;
		/// <summary>
		/// This binding is optional. When no game result is bound it stays null and no booster
		/// windows are shown.
		/// </summary>
		[InjectOptional]
		GameResult _gameResult;

		public override void OnRegister()
		{
			_softCurrencyLackSignal.Listen(OnSoftCurrencyLack);
			_hardCurrencyLackSignal.Listen(OnHardCurrencyLack);
			_sceneAppearSignal.Listen(TryShowUnlockedBoosters);
			_playerHealthLackSignal.Listen(OnHealthLack);
			_itemBoughtSignal.Listen(View.ItemBought);
			_worldLoadedSignal.Listen(View.SwitchWorld);
			_starEarnedSignal.Listen(OnStarEarned);
			// The listeners are attached before the view spawns the first world.
			View.Initialize(_metaGame.CurrentWorld);
		}

		public override void OnRemove()
		{
			_softCurrencyLackSignal.Unlisten(OnSoftCurrencyLack);
			_hardCurrencyLackSignal.Unlisten(OnHardCurrencyLack);
			_sceneAppearSignal.Unlisten(TryShowUnlockedBoosters);
			_playerHealthLackSignal.Unlisten(OnHealthLack);
			_itemBoughtSignal.Unlisten(View.ItemBought);
			_worldLoadedSignal.Unlisten(View.SwitchWorld);
			_starEarnedSignal.Unlisten(OnStarEarned);
		}

		void TryShowUnlockedBoosters()
		{
			if (_gameResult != null && _gameResult.Win) {
				var unlockedBoosters = _player.GetCurrentLevelUnlockedBoosters();
				foreach (var boosterType in unlockedBoosters) {
					// Each booster window shows the player's current amount of that booster and is
					// marked Secondary.
					_pushWindowSignal.Fire(typeof(BoosterUnlockedWindow), new BoosterUnlockedWindowOptions {
						Type = boosterType,
						Amount = _player.GetBoostersAmount(boosterType),
						Secondary = true
					});
				}
			}
		}

		void OnHardCurrencyLack()
		{
			_pushWindowSignal.Fire(typeof(GameStoreWindow), new GameStoreWindowOptions());
		}

		void OnSoftCurrencyLack()
		{
			_pushWindowSignal.Fire(typeof(SoftCurrencyWindow), WindowOptions.Empty);
		}

		void OnHealthLack()
		{
			_pushWindowSignal.Fire(typeof(HealthStoreWindow), WindowOptions.Empty);
		}

		void OnStarEarned(int star)
		{
			// Only stars above RewardedStars are checked for a reward. With RewardedStars 3, star
			// 4 is checked and star 3 is not. A null reward shows nothing.
			if (_player.RewardedStars < star) {
				var starReward = _player.GetRewardForStar(star);
				if (starReward != null) {
					_pushWindowSignal.Fire(typeof(StarRewardWindow), new StarRewardWindowOptions() {
						Star = star,
						StarReward = starReward,
						Secondary = true
					});
				}
			}

			// This check is independent of the reward check, so one star can push both windows.
			var openedWorld = _metaGame.GetOpenedWorldOnStar(star);
			if (openedWorld != null) {
				_pushWindowSignal.Fire(typeof(NewLocationWindow), new NewLocationWindowOptions() {
					World = openedWorld, 
					Secondary = true
				});
			}
		}
	}
}
