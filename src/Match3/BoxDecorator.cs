namespace ObroMex.Match3
{
    /// <summary>
    /// A closed box over an element: the element is hidden and does not match; neighbouring
    /// matches and hits break the box one level at a time.
    /// </summary>
    public class BoxDecorator : BaseDecorator
    {
        public BoxDecorator(int level) : base(level)
        {
        }

        public override bool RemoveOnRemoveNear => true;
    }
}
