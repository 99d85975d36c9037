/*
 * Base tile for a purchasable product. It shows the localized price (or "---" when that is null)
 * and the reward's hard-currency amount, and raises BuyButtonClicked on a click.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    public class GameStoreWindowProductItemView : GameStoreWindowBaseItemView
    {
        [SerializeField]
        private Text _priceLabel;
        
        [SerializeField]
        private Text _currencyLabel;

        [SerializeField]
        private Button _buyButton;

        [SerializeField]
        protected SkeletonGraphic SkeletonGraphic;
        
        public event Action BuyButtonClicked = delegate {};
        
        public virtual void Initialize (StoreProduct product)
        {
            _priceLabel.text = product.LocalizedPrice ?? "---";
            
            _buyButton.onClick.AddListener(() => BuyButtonClicked());
            
            _currencyLabel.text = product.Reward.HardCurrency.ToString();
        }

        /// <summary>
        /// Advances the Spine animation by a random 0 to 5 seconds when the tile is shown, so tiles
        /// start at different points of their animation.
        /// </summary>
        protected override void OnShow ()
        {
            SkeletonGraphic.AnimationState.Update(UnityEngine.Random.Range(0f, 5f));
        }
    }
}
