/*
 * Serializable data records for a decoration and a weighted currency reward.
 */
using System;

namespace ObroMex.Meta {

    [Serializable]
    public class DecorationPrototype {

        public string Sid;
        public int Id;
        public string Type;
        public int AccessLevel;
        public int Price;

        /// <summary>
        /// Parsed from the Type string on every read; a name that is not in DecorationType makes
        /// Enum.Parse throw.
        /// </summary>
        public DecorationType DecorationType => (DecorationType)Enum.Parse(typeof(DecorationType), Type);
    }

    [Serializable]
    public class FeedPetReward {

        public int Weight;
        public int SoftCurrency;
        public int HardCurrency;
    }
}
