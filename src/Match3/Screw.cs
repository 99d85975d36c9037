namespace ObroMex.Match3
{
    /// <summary>
    /// A fixed screw that turns the ring of its eight neighbours every ScrewFrequency moves, the
    /// other way when Reversed. It cannot be removed (its view has no removal).
    /// </summary>
    public class Screw : BaseElement
    {
        public Screw(bool reversed)
        {
            Reversed = reversed;
        }

        public bool Reversed { get; private set; }
        public int InitialMoves { get; set; }

        public override bool Removable => false;
    }
}
