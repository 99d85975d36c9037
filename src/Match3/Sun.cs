namespace ObroMex.Match3
{
    /// <summary>
    /// A bonus that reacts with whatever it is swapped with: it takes the partner's colour (or the
    /// board's most common one) and removes every piece of that colour. Two suns swapped together
    /// hit the whole field, the partner being marked Secondary.
    /// </summary>
    public class Sun : BaseElement
    {
        public ElementColor Color { get; set; }
        public bool Secondary { get; set; }

        public override bool IsBooster => true;
        public override bool Moving => true;
        public override bool Falling => true;

        public override bool IsReact(IElement element)
        {
            return element != null;
        }
    }
}
