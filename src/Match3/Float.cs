namespace ObroMex.Match3
{
    /// <summary>
    /// A coloured ladybug. It is matched like a chip (and collected when removed), and it rises by
    /// one cell after each counted move.
    /// </summary>
    public class Float : ColoredElement
    {
        public Float(ElementColor color) : base(color)
        {
        }
    }
}
