namespace ObroMex.Clicker
{
    /// <summary>
    /// Balance type codes of transaction events, as int constants (assigned to int fields without
    /// a cast).
    /// </summary>
    public static class TransactionType
    {
        /// <summary>
        /// The level reward is soft currency.
        /// </summary>
        public const int RewardGame = Constants.TransactionTypeCoin;
    }
}
