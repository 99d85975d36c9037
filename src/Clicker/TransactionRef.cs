namespace ObroMex.Clicker
{
    /// <summary>
    /// Transaction reference codes (what a transaction was for).
    /// </summary>
    public enum TransactionRef
    {
        FEED_PET = Constants.TransactionRefPetReward,
        DECOR = Constants.TransactionRefBuyDecor,
        DAILY_BONUS = Constants.TransactionRefDailyBonus
    }
}
