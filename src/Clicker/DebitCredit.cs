namespace ObroMex.Clicker
{
    /// <summary>
    /// A transaction's direction: DEBIT spends (a sink), CREDIT grants (a source).
    /// </summary>
    public enum DebitCredit
    {
        DEBIT = Constants.DebitSink,
        CREDIT = Constants.DebitSource
    }
}
