/*
 * Keeps the health panel in step with the Player. It sends the initial values on registration. It
 * then refreshes the panel when a health update signal arrives, when a collected health bonus
 * finishes flying, and once a second from a coroutine, so the countdown text keeps ticking. When a
 * world loads it clears any bonuses still in flight. The add button opens the health store window.
 * OnRemove unlistens the three signals and stops the tick coroutine.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
	public class HealthPanelViewMediator : Mediator<HealthPanelView>
	{
		[Inject]
		Player _player;
		[Inject]
		PushWindowSignal _pushWindowSignal;
		[Inject]
		PlayerHealthUpdateSignal _playerHealthUpdateSignal;
		[Inject]
		HealthBonusCollectSignal _healthBonusCollectSignal;
		[Inject]
		WorldLoadedSignal _worldLoadedSignal;

		public override void OnRegister()
		{
			_playerHealthUpdateSignal.Listen(OnPlayerHealthUpdate);
			_healthBonusCollectSignal.Listen(OnHealthBonusCollect);
			_worldLoadedSignal.Listen(OnWorldSwitched);
			View.Initialize(
				(int)_player.Health,
				_player.GetHealthRepairTimeout(),
				_player.InfinityLivesTime
			);
			View.AddButtonClicked += OnAddButtonClicked;
			StartCoroutine(TickRoutine());
		}

		public override void OnRemove()
		{
			_playerHealthUpdateSignal.Unlisten(OnPlayerHealthUpdate);
			_healthBonusCollectSignal.Unlisten(OnHealthBonusCollect);
			_worldLoadedSignal.Unlisten(OnWorldSwitched);
			StopAllCoroutines();
		}

		void OnHealthBonusCollect(BaseFlyBonusView view)
		{
			// The refresh waits until the fly animation completes and reads the Player's health at
			// that moment.
			View.CollectBonus(view, () => OnPlayerHealthUpdate(_player.Health));
		}

		void OnWorldSwitched(World world)
		{
			View.HideAllBonuses();
		}

		void OnPlayerHealthUpdate(float health)
		{
			View.UpdateHealth(
				(int)health,
				_player.GetHealthRepairTimeout(),
				_player.InfinityLivesTime
			);
		}

		IEnumerator TickRoutine()
		{
			// One WaitForSeconds instance is reused for every tick.
			var waitForSecond = new WaitForSeconds(1.0f);
			// This loop ends only when OnRemove calls StopAllCoroutines.
			while (true) {
				yield return waitForSecond;
				OnPlayerHealthUpdate(_player.Health);
			}
		}

		void OnAddButtonClicked()
		{
			_pushWindowSignal.Fire(typeof(HealthStoreWindow), WindowOptions.Empty);
		}
	}
}
