/*
 * Shows one bonus element and how many come with the offer: Initialize sets the amount text and
 * picks the matching sprite assigned in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class EndMovesWindowBonusElementView : MonoBehaviour
    {
		[SerializeField] private Text _amountLabel;
        [SerializeField] private Image _bonusElementIcon;

        [Header("Icons")]
        [SerializeField] private Sprite _bomb2Icon;
        [SerializeField] private Sprite _bomb3Icon;
        [SerializeField] private Sprite _bomb4Icon;
        [SerializeField] private Sprite _sunIcon;

        public void Initialize(MovesShopItem.BonusElementType bonusElementType, int amount)
        {
            _amountLabel.text = amount.ToString();
            _bonusElementIcon.sprite = GetBoosterSprite(bonusElementType);
        }

        /// <summary>
        /// Maps each of the four element types to its sprite and throws for any other value, so a
        /// new element type needs its own field and case here before it can appear in an offer.
        /// </summary>
        private Sprite GetBoosterSprite(MovesShopItem.BonusElementType bonusElementType)
        {
            switch (bonusElementType)
            {
                case MovesShopItem.BonusElementType.Bomb2:
                    return _bomb2Icon;
                case MovesShopItem.BonusElementType.Bomb3:
                    return _bomb3Icon;
                case MovesShopItem.BonusElementType.Bomb4:
                    return _bomb4Icon;
                case MovesShopItem.BonusElementType.Sun:
                    return _sunIcon;
                default:
                    throw new Exception("Unknown element type");
            }
        }
    }
}
