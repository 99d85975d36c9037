/*
 * Shows an amount beside a gem icon for hard currency or a coin icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class AmountFieldView : View
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _label;
        
        [Header("Icons")]
        [SerializeField] private Sprite _coinIcon;
        [SerializeField] private Sprite _gemIcon;

        public void Initialize(bool isHardCurrency, int amount)
        {
            _icon.sprite = isHardCurrency ? _gemIcon : _coinIcon;
            // The image takes the chosen sprite's own pixel size.
            _icon.SetNativeSize();
            _label.text = amount.ToString();
        }
    }
}
