namespace ObroMex.Match3
{
    /// <summary>
    /// A see-through cover (ice, rope): the piece inside still matches, and matching it breaks
    /// one layer of the cover. It holds the piece in place.
    /// </summary>
    public abstract class CoveringDecorator : BaseDecorator
    {
        protected CoveringDecorator(int level) : base(level)
        {
        }

        public override bool Matching => GetPrimaryElement()?.Matching ?? false;

        public override bool IsMatch(IElement element)
        {
            return GetPrimaryElement()?.IsMatch(element) ?? false;
        }
    }
}
