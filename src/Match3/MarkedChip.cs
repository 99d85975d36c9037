namespace ObroMex.Match3
{
    /// <summary>
    /// A chip in a bubble, collected by the marked-chips task when removed.
    /// </summary>
    public class MarkedChip : Chip
    {
        public MarkedChip(ElementColor color) : base(color)
        {
        }
    }
}
