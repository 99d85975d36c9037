namespace ObroMex.Match3
{
    /// <summary>
    /// A hint on the field: a simple one points at Element; a swap one moves Element toward
    /// TargetSlot and lights the elements of the match it would make.
    /// </summary>
    public class Hint
    {
        public Hint(HintType type, IElement element) : this(type, element, null, new IElement[0])
        {
        }

        public Hint(HintType type, IElement element, Slot targetSlot, IElement[] highlightedElements)
        {
            Type = type;
            Element = element;
            TargetSlot = targetSlot;
            HighlightedElements = highlightedElements;
        }

        public HintType Type { get; private set; }
        public IElement Element { get; private set; }
        public Slot TargetSlot { get; private set; }
        public IElement[] HighlightedElements { get; private set; }
    }
}
