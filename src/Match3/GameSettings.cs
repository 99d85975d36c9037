using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// Match-3 settings, read by JsonUtility from Resources/Config/Game.json into these public
    /// fields (the JSON keys are the field names).
    /// </summary>
    [Serializable]
    public class GameSettings
    {
        // Falling of element views
        public float MaxVelocity;
        public float Gravity;
        public float BounceCoeff;

        /// <summary>
        /// Seconds a slot stays locked after an element falls out of it.
        /// </summary>
        public float FallingLockTime;

        /// <summary>
        /// The first player level where bombs fill the sun meter.
        /// </summary>
        public int AccruingBonusAccessLevel;

        // Win reward
        public int RewardXCoeff;
        public int RewardYCoeff;
        public int StarReward;
        public int[] StaticRewardByLevel;

        /// <summary>
        /// The offer when moves run out, by purchase count; later purchases reuse the last entry.
        /// </summary>
        public MovesShopItem[] MovesShopItemsByAttempt;

        public FloatsMovesShopItem FloatsMovesShopItem;
        public BoostShopItem[] BoostShopItems;
    }
}
