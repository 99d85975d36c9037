using System;

namespace ObroMex
{
    /// <summary>
    /// What a purchase grants. Boosters may be null when the product grants none.
    /// </summary>
    [Serializable]
    public class StoreProductReward
    {
        [Serializable]
        public class BoosterReward
        {
            public BoosterType BoosterType;

            public int Amount;
        }

        public int HardCurrency;

        public int SoftCurrency;

        public BoosterReward[] Boosters;
    }
}
