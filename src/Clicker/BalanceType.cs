/*
 * Gives each balance kind the transaction type constant defined for it in Constants.
 */
namespace ObroMex.Clicker
{
    public enum BalanceType
    {
        HARD = Constants.TransactionTypeCrystall,
        SOFT = Constants.TransactionTypeCoin,
        LIVES = Constants.TransactionTypeInfinityLives
    }
}
