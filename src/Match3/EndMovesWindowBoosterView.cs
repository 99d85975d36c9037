/*
 * Shows a booster type and count from an end-of-moves offer; only Shovel has a sprite, and every
 * other booster type throws from GetBoosterSprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class EndMovesWindowBoosterView : View
    {
		[SerializeField] private Text _amountLabel;
        [SerializeField] private Image _boosterIcon;

        [Header("Icons")]
		[SerializeField] private Sprite _shovelBoosterIcon;

        public void Initialize(BoosterType boosterType, int amount)
        {
            _amountLabel.text = amount.ToString();
            _boosterIcon.sprite = GetBoosterSprite(boosterType);
        }

		private Sprite GetBoosterSprite(BoosterType boosterType)
        {
            switch (boosterType)
            {
				case BoosterType.Shovel: return _shovelBoosterIcon;
            }

			// Reached for any type without a case above.
			throw new Exception("Unknown booster type");
        }
    }
}
