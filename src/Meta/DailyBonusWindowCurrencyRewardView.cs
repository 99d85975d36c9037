/*
 * Shows a currency reward. Initialize picks the hard or soft sprite and writes the amount as text,
 * then sets Initialized, so DailyBonusWindow clones the view for further currency rewards instead
 * of overwriting this instance.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ObroMex.Meta
{
    public class DailyBonusWindowCurrencyRewardView : View
    {
        [SerializeField] private Image _awardIcon;
        [SerializeField]
        private Text _awardLabel;

        [Header("Icons")]
        [SerializeField]
        private Sprite _hardCurrency;
        [SerializeField]
        private Sprite _softCurrency;

        public bool Initialized { get; set; }
        
        public void Initialize(bool isHard, int amount)
        {
            _awardIcon.sprite = isHard ? _hardCurrency : _softCurrency;
            _awardLabel.text = amount.ToString();

            Initialized = true;
        }
    }
}
