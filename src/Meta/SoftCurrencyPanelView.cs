/*
 * Shows the soft currency amount with an animated counter, plays a throttled coin sound while the
 * counter changes, and flies currency bonuses to its icon. CollectGameReward spawns a heap of
 * coins at the object tagged PlayButton and flies it to this panel. If no such object exists, it
 * completes at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Meta
{
	public class SoftCurrencyPanelView : View
	{
		const string ChangeSoundId = "coins_currency_flow";

		/// <summary>
		/// The lock is static, so one throttle is shared by every instance of this panel.
		/// </summary>
		static TimeLock _changeSoundLock = new TimeLock(0.15f);

		[Inject]
		IAudioPlayer _audioPlayer;
		[Inject]
		FlyHeapView.Factory _flyHeapViewFactory;
		[SerializeField]
		GradualCounterLabel _softCurrencyLabel;
		[SerializeField]
		Button _softCurrencyButton;
		[SerializeField]
		Image _currencyIcon;

		public event Action PanelButtonClicked = () => {};

		public void Initialize(int softCurrency)
		{
			_softCurrencyLabel.Value = softCurrency;
			// Each label update asks the shared lock first, so rapid updates do not stack the coin
			// sound.
			_softCurrencyLabel.LabelUpdated += PlayChangeSound;
			_softCurrencyButton.onClick.AddListener(() => PanelButtonClicked());
		}

		void PlayChangeSound()
		{
			if (!_changeSoundLock.Signal()) {
				return;
			}

			_audioPlayer.Play(ChangeSoundId, false);
		}

		public void UpdateSoftCurrency(int softCurrency, bool force = false)
		{
			// With force set, the value jumps with no animation.
			if (force) {
				_softCurrencyLabel.Value = softCurrency;
			} else {
				_softCurrencyLabel.UpdateGradually(softCurrency, delay: 0.0f);
			}
		}

		public void CollectGameReward(int amount, Action onComplete)
		{
			var playButton = GameObject.FindWithTag("PlayButton");
			if (playButton == null) {
				// With no tagged play button, the reward completes immediately and nothing flies.
				onComplete();
			} else {
				var flyHeapView = _flyHeapViewFactory.Create();
				// The last two arguments are 30% of the screen width and 10% of the screen height,
				// rounded. On a 1080x1920 screen they are 324 and 192.
				flyHeapView.Initialize(false, amount, playButton.transform.position, (int)Math.Round(Screen.width * 0.3f), (int)Math.Round(Screen.height * 0.1f));
				CollectBonus(flyHeapView, onComplete);
			}
		}

		public void CollectBonus(BaseFlyBonusView view, Action onComplete)
		{
			view.transform.SetParent(transform.parent);
			view.StartFly(
				_currencyIcon.transform,
				Vector3.zero,
				onComplete
			);
		}

		public void HideAllBonuses()
		{
			foreach (Transform child in transform.parent) {
				var bonusView = child.GetComponent<BaseFlyBonusView>();
				if (bonusView == null) {
					continue;
				}
				bonusView.Dispose();
			}
		}
	}
}
