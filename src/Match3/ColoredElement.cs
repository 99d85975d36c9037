namespace ObroMex.Match3
{
    /// <summary>
    /// A piece with a colour that matches pieces of the same colour, also through an ice or rope
    /// cover.
    /// </summary>
    public abstract class ColoredElement : BaseElement
    {
        protected ColoredElement(ElementColor color)
        {
            Color = color;
        }

        public ElementColor Color { get; set; }

        /// <summary>
        /// Yellow and green pieces are leaves (their match plays the leaf splash); the others splash.
        /// </summary>
        public bool IsSplashed => Color != ElementColor.Yellow && Color != ElementColor.Green;

        public override bool Matching => true;
        public override bool Moving => true;
        public override bool Falling => true;

        public override bool IsMatch(IElement element)
        {
            var other = (element as IDecorator)?.GetPrimaryElement() ?? element;
            return other is ColoredElement colored && colored.Color == Color;
        }
    }
}
