namespace ObroMex.Match3
{
    /// <summary>
    /// A slot an element may fall into from the slot that owns this node, and how it gets there.
    /// </summary>
    public class ExitNode
    {
        public ExitNode(Slot slot, ExitNodeType type)
        {
            Slot = slot;
            Type = type;
        }

        public Slot Slot { get; private set; }
        public ExitNodeType Type { get; private set; }
    }
}
