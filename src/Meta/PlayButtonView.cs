/*
 * A play button that shows the player's level number, raises PlayButtonClicked when clicked, and
 * is the target for flying booster bonuses. Initialize binds only the handlers subscribed before
 * it is called. Bonus views are parented to the button's parent so that HideAllBonuses can dispose
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
	[RequireComponent(typeof(Button))]
	public class PlayButtonView : View
	{
		[SerializeField]
		Text _levelLabel;

		Button _button;

		public event Action PlayButtonClicked = () => {};

		void Awake()
		{
			_button = GetComponent<Button>();
		}

		public void Initialize(int level)
		{
			_button.onClick.AddListener(PlayButtonClicked.Invoke);
			UpdateLevelLabel(level);
		}

		public void UpdateLevel(int level)
		{
			UpdateLevelLabel(level);
		}

		void UpdateLevelLabel(int level)
		{
			_levelLabel.text = level.ToString();
		}

		public void CollectBonus(BaseFlyBonusView view, Action onComplete)
		{
			// The bonus flies to the button's own transform rather than to a separate icon.
			view.transform.SetParent(transform.parent);
			view.StartFly(
				transform,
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
