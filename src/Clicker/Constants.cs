/*
 * Groups bare int and string constants into families by name prefix: platform codes, environment
 * names, booster ids, payment references, transaction types, transaction references and a debit
 * direction. Because they are const, their values are compiled into each caller, so changing one
 * means rebuilding every assembly that uses it.
 */
namespace ObroMex.Clicker
{
    public static class Constants
    {
        /// <summary>
        /// Every group is a plain int, so nothing stops a platform code such as 10 from being
        /// passed where a transaction reference is expected, since TransactionRefBuyGameplayStuff
        /// is also 10.
        /// </summary>
        public const int IOS           = 10;
        public const int Android       = 11;
        public const int Amazon        = 12;
        public const string Test       = "Test";
        public const string Development= "Development";
        public const string Production = "Production";
        public const string Release    = "Release";
        
        public const int BoosterBomb        =  3;
        public const int BoosterOneSun      =  4;
        public const int BoosterSunNBomb    =  5;
        public const int BoosterShovel      =  6;
        public const int BoosterMoves       = 50;
        public const int BoosterGameplayStuff = 61;
        
        /// <summary>
        /// No payment reference has the value 4, so a loop from 1 to 6 would hit a number with no
        /// meaning.
        /// </summary>
        public const int PaymentRefCrystall         = 1;
        public const int PaymentRefRefundCrystall   = 2;
        public const int PaymentRefOffer            = 3;
        public const int PaymentRefRefundOffer      = 5;
        public const int PaymentRefDirect           = 6;
        public const int PaymentRefSubscription     = 7;
        
        public const int TransactionTypeCrystall      = 0;
        public const int TransactionTypeCoin          = 1;
        public const int TransactionTypeOffer         = 2;
        public const int TransactionTypeInfinityLives = 90;
        
        //transaction
        public const int TransactionRefLevelReward      =  0;
        public const int TransactionRefLevelUse         =  1;
        public const int TransactionRefPetReward        =  2;
        public const int TransactionRefStarsReward      =  3;
        public const int TransactionRefBuyDecor         =  4;
        public const int TransactionRefSellDecor        =  5;
        public const int TransactionRefBuyLives         =  6;
        public const int TransactionRefBuyMoves         =  7;
        public const int TransactionRefBuyBooster       =  8;
        public const int TransactionRefBuyMovesDirect   =  9;
        public const int TransactionRefBuyGameplayStuff = 10;
        public const int TransactionRefBankBuy          = 11;
        public const int TransactionRefRefund           = 12;
        public const int TransactionRefDailyBonus       = 13;
        public const int TransactionRefEventReward      = 14;
        public const int TransactionRefAdminReward      = 15;
        public const int TransactionRefNewUser          = 16;
        
        /// <summary>
        /// These reuse 0 and 1, the same values as TransactionTypeCrystall and TransactionTypeCoin,
        /// so only the field a value sits in gives it meaning.
        /// </summary>
        public const int DebitSink              = 0;
        public const int DebitSource            = 1;
    }
}
