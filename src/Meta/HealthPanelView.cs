/*
 * Shows the player's health count, a countdown to the next health repair or to the end of infinite
 * lives, and an add button that is raised as an event. Initialize sets the counter at once and
 * wires the button; UpdateHealth is then called repeatedly to refresh it. Health bonuses fly to
 * the health icon and are parented to this panel's parent, which is where HideAllBonuses later
 * looks for them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
	public class HealthPanelView : View
	{
		[SerializeField]
		Image _healthIcon;
		[SerializeField]
		GameObject _shine;
		[SerializeField]
		GradualCounterLabel _healthLabel;
		[SerializeField]
		Text _healthTimeLabel;
		[SerializeField]
		Text _fullHealthLabel;
		[SerializeField]
		Image _infinityIcon;
		[SerializeField]
		Button _addButtonView;

		public event Action AddButtonClicked = () => {};

		public void Initialize(int health, int repairTimeout, int infinityLivesTime)
		{
			_healthLabel.Value = health;
			_addButtonView.onClick.AddListener(() => AddButtonClicked());
			// The add button is shown only when health is exactly zero.
			_addButtonView.gameObject.SetActive(health == 0);
			UpdateHealthTimeLabel(repairTimeout, infinityLivesTime);
		}

		public void UpdateHealth(int health, int repairTimeout, int infinityLivesTime)
		{
			_addButtonView.gameObject.SetActive(health == 0);

			// While infinite lives run, UpdateHealthTimeLabel hides the counter, so the value is
			// set directly instead of animated.
			if (infinityLivesTime > 0) {
				_healthLabel.Value = health;
			} else {
				_healthLabel.UpdateGradually(health, delay: 0.0f);
			}

			UpdateHealthTimeLabel(repairTimeout, infinityLivesTime);
		}

		void UpdateHealthTimeLabel(int repairTimeout, int infinityLivesTime)
		{
			// Infinite lives take precedence over the repair countdown. When both are zero or
			// less, the full-health label replaces the timer.
			var remainingTime = (infinityLivesTime > 0) ? infinityLivesTime : repairTimeout;

			_healthLabel.gameObject.SetActive(infinityLivesTime <= 0);
			_infinityIcon.gameObject.SetActive(infinityLivesTime > 0);
			_healthTimeLabel.gameObject.SetActive(remainingTime > 0);
			_fullHealthLabel.gameObject.SetActive(remainingTime <= 0);
			_shine.SetActive(infinityLivesTime > 0);

			if (remainingTime > 0) {
				// Above one hour the text shows hours and minutes, so 3725 s gives hours 1 and
				// minutes 2. Otherwise it shows minutes and seconds, so 125 s gives "02:05".
				// Exactly 3600 s falls into the second branch and gives "60:00".
				if (remainingTime > 3600) {
					_healthTimeLabel.text = T.GetString(
						"{0}h {1:D2}m",
						remainingTime / 60 / 60,
						(remainingTime / 60) % 60
					);
				} else {
					_healthTimeLabel.text = String.Format(
						"{0:D2}:{1:D2}",
						(remainingTime / 60),
						(remainingTime % 60)
					);
				}
			}
		}

		public void CollectBonus(BaseFlyBonusView view, Action onComplete)
		{
			// Reparenting next to the panel lets HideAllBonuses find the view while it is still
			// flying.
			view.transform.SetParent(transform.parent);
			view.StartFly(
				_healthIcon.transform,
				Vector3.zero,
				onComplete
			);
		}

		/// <summary>
		/// Disposes only the parent's children carrying a fly-bonus view (CollectBonus puts them
		/// there); other children are left alone.
		/// </summary>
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
