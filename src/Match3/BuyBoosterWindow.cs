/*
 * A window that offers one booster for sale. Initialize wires the buy button to the
 * BuyButtonClicked event. The mediator later calls InitializeByMediator to fill the amount, price,
 * slogan and atlas icon from a shop item. The window makes no purchase itself; it only raises the
 * event.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

namespace ObroMex.Match3
{
    public class BuyBoosterWindow : Window
    {
		[SerializeField, UsedImplicitly] private Text _boosterAmountLabel;
		[SerializeField, UsedImplicitly] private Text _boosterPriceLabel;
        [SerializeField, UsedImplicitly] private Text _boosterSloganLabel;
        [SerializeField, UsedImplicitly] private Image _boosterIconImage;
    	[SerializeField, UsedImplicitly] private Button _buyButton;
        [SerializeField, UsedImplicitly] private SpriteAtlas _boosterIconsAtlas;

    	/// <summary>
    	/// Starts with an empty handler, so raising the event never needs a null check.
    	/// </summary>
    	public event Action BuyButtonClicked = () => { };

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            _buyButton.onClick.AddListener(() => BuyButtonClicked());
        }

        public void InitializeByMediator(BoostShopItem shopItem)
        {
            _boosterAmountLabel.text = shopItem.Amount.ToString();
            _boosterPriceLabel.text = shopItem.Price.ToString();
            _boosterSloganLabel.text = shopItem.BoosterType.GetBoosterSloganTextByBoosterType();
            // The icon name comes from the booster type and is looked up in the assigned atlas.
            _boosterIconImage.sprite = _boosterIconsAtlas.GetSprite(shopItem.BoosterType.GetBoosterIconNameByBoosterType());
        }
    }
}
