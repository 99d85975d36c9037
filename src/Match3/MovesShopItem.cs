using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// Extra moves for hard currency, with boosters for the player and bonus elements put on the
    /// field. Enums are stored as numbers.
    /// </summary>
    [Serializable]
    public class MovesShopItem
    {
        public enum BonusElementType
        {
            Bomb1,
            Bomb2,
            Bomb3,
            Bomb4,
            Sun
        }

        public int Price;
        public int Moves;
        public BoosterType[] BoostersTypes;
        public BonusElementType[] BonusElementsTypes;
    }
}
