/*
 * Options for the buy-booster window: the booster type, with HardCurrencyOn set true by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class BuyBoosterWindowOptions : WindowOptions
    {
        public BuyBoosterWindowOptions()
        {
            HardCurrencyOn = true;
        }

        public BoosterType Type { get; set; }
    }
}
