/*
 * Popup for buying lives: the price label shows the LivesPrice setting, and the buy button raises
 * BuyButtonClicked, leaving the purchase itself to whoever subscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex
{
    public class HealthStoreWindow : Window
    {
        [Inject]
        private ApplicationSettings _settings;
        
        [SerializeField]
        private Button _buyButton;
        
        [SerializeField]
        private Text _priceLabel;
        
        public event Action BuyButtonClicked = delegate {};
        
        public override void Initialize (WindowOptions options)
        {
            base.Initialize(options);

            _priceLabel.text = _settings.LivesPrice.ToString();
            
            _buyButton.onClick.AddListener(OnSubmit);
        }

        private void OnSubmit ()
        {
            BuyButtonClicked();    
        }
    }
}
