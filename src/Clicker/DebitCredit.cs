namespace ObroMex.Clicker
{
    /// <summary>
    /// A transaction's direction: CREDIT grants (a source).
    /// </summary>
    public enum DebitCredit
    {
        CREDIT = Constants.DebitSource
    }
}
