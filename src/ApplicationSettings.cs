/*
 * Serializable game configuration: starting values for a new player, timers for health repair, pet
 * feeding and the daily bonus, star thresholds, reward tables, and nested game and meta-game
 * settings.
 */
using System;
using System.Collections.Generic;
using ObroMex.Match3;
using ObroMex.Meta;

namespace ObroMex
{
    [Serializable]
    public class ApplicationSettings
    {
        public string InitalPetName;

        public float MaxHealth;

        public int HealthRepairTimeout;

        public int FeedPetTimeout;

        public int FeedPetLevelMin;

        public int InitialHardCurrency;

        public int InitialSoftCurrency;

        public string DefaultLevelsChain;

        /// <summary>
        /// Entry i is the experience needed for star i+1, as read by Player's star calculation.
        /// </summary>
        public int[] StarsPoints;

        public int DailyBonusLevelMin;

        public int DailyBonusTimeout;

        public int InitialBoosterAmount;

        public int InitialInfinityLivesTime;

        public List<BoosterAccessLevel> BoosterAccessLevels;

        public DailyBonus[] DailyBonuses;

        public FeedPetReward[] FeedPetRewards;

        public int LivesPrice;

        public StarReward[] StarRewardsByStar;

        public string[] Cheaters;

        public string SupportEmail;

        // Game settings
        public GameSettings Game;

        // Meta game settings
        public MetaGameSettings MetaGame;
        
        [Serializable]
        public class BoosterAccessLevel
        {
            public string Type;
            public int Level;

            /// <summary>
            /// Parses Type by enum member name on each access. A string that names no BoosterType
            /// member makes Enum.Parse throw.
            /// </summary>
            public BoosterType BoosterType => (BoosterType) Enum.Parse(typeof(BoosterType), Type);
        }
    }
}
