namespace ObroMex.Match3
{
    /// <summary>
    /// A swap that sets Element off, with the element it was swapped with as Reagent.
    /// </summary>
    public class Reaction
    {
        public Reaction(IElement element, IElement reagent)
        {
            Element = element;
            Reagent = reagent;
        }

        public IElement Element { get; private set; }
        public IElement Reagent { get; private set; }
    }
}
