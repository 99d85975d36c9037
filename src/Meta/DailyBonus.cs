using System;

namespace ObroMex.Meta
{
    /// <summary>
    /// Describes daily bonuses and conditions for getting daily bonuses.
    /// </summary>
    [Serializable]
    public class DailyBonus
    {
        /// <summary>
        /// Minimum player level to get the daily bonus rewards.
        /// </summary>
        public int LevelFrom;
        
        /// <summary>
        /// Maximum player level to get the daily bonus rewards.
        /// </summary>
        public int LevelTo;
        
        /// <summary>
        /// Daily bonus rewards
        /// </summary>
        public Reward[] Rewards;

        /// <summary>
        /// Describes daily bonus reward.
        /// </summary>
        [Serializable]
        public class Reward
        {
            /// <summary>
            /// Identifier for sending to Clicker.
            /// </summary>
            public int Id;
            
            /// <summary>
            /// Percent of getting this reward. Sum of Percent for all rewards should be equal to 100.
            /// </summary>
            public int Weight;
            
            /// <summary>
            /// How many hard currency player will get as the reward.
            /// </summary>
            public int HardCurrency;
            
            /// <summary>
            /// How many soft currency player will get as the reward.
            /// </summary>
            public int SoftCurrency;
            
            /// <summary>
            /// For how many time player will be able to ignore lives consumption.
            /// </summary>
            public int InfinityLives;
            
            /// <summary>
            /// Name of booster
            /// </summary>
            public string Booster;

            /// <summary>
            /// Null when the reward names no booster; Enum.Parse throws on an unknown name.
            /// </summary>
            public BoosterType? BoosterType
            {
                get
                {
                    return string.IsNullOrEmpty(Booster) ? (BoosterType?)null : (BoosterType)Enum.Parse(typeof(BoosterType), Booster);
                }
            }
        }
    }
}
