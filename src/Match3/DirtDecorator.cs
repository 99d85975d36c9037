namespace ObroMex.Match3
{
    /// <summary>
    /// Dirt over an element: the element is hidden and does not match; neighbouring matches and
    /// hits clear the dirt one level at a time.
    /// </summary>
    public class DirtDecorator : BaseDecorator
    {
        public DirtDecorator(int level) : base(level)
        {
            Skin = RandomSkin();
        }

        public int Skin { get; private set; }

        public override bool RemoveOnRemoveNear => true;
    }
}
