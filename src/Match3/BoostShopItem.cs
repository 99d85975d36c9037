using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// Amount boosters of one type for Price hard currency.
    /// </summary>
    [Serializable]
    public class BoostShopItem
    {
        public BoosterType BoosterType;
        public int Amount;
        public int Price;
    }
}
