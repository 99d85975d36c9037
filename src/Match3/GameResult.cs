namespace ObroMex.Match3
{
    /// <summary>
    /// How a level ended, handed to the lobby: won (with its soft-currency reward), lost, or left
    /// before it was opened.
    /// </summary>
    public class GameResult
    {
        public bool Win { get; set; }
        public int SoftCurrencyReward { get; set; }
        public bool InstantExit { get; set; }
    }
}
