namespace ObroMex.Match3
{
    /// <summary>
    /// A fixed source of weeds. It cannot be removed (its view has no removal).
    /// </summary>
    public class PlagueFactory : BaseElement
    {
        public override bool Removable => false;
    }
}
