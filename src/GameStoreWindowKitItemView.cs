/*
 * Extends the product tile for kits with a title and one reward view per booster in the product's
 * reward. Once the tile is shown, it plays the product's Spine animation looping on track 0.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    public class GameStoreWindowKitItemView : GameStoreWindowProductItemView
    {
        [SerializeField]
        private Text _titleLabel;

        [SerializeField]
        private GameStoreWindowBoosterRewardView _rewardPrefab;
        
        [SerializeField]
        private GameObject _itemsContainer;

        private string _animationName;
        
        public override void Initialize (StoreProduct product)
        {
            base.Initialize(product);
            
            _titleLabel.text = product.Title;

            _animationName = product.AnimationName;
            
            // A null booster list leaves the container empty instead of failing.
            if (product.Reward.Boosters != null)
            {
                foreach (var booster in product.Reward.Boosters)
                {
                    var item = Instantiate(_rewardPrefab, _itemsContainer.transform);
                    
                    item.Initialize(booster.BoosterType, booster.Amount);
                }
            }
        }

        /// <summary>
        /// Replaces the base random time offset, since base.OnShow is not called; if there is no
        /// animation name, nothing is started.
        /// </summary>
        protected override void OnShow ()
        {
            if (!string.IsNullOrEmpty(_animationName))
                SkeletonGraphic.AnimationState.SetAnimation(0, _animationName, true);
        }
    }
}
