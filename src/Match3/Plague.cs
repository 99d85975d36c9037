namespace ObroMex.Match3
{
    /// <summary>
    /// A weed. When a spread is requested it takes over an idle neighbour; neighbouring matches
    /// clear it.
    /// </summary>
    public class Plague : BaseElement
    {
        public Plague()
        {
            Skin = RandomSkin();
        }

        public int Skin { get; private set; }

        public override bool RemoveOnRemoveNear => true;
    }
}
