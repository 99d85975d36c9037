namespace ObroMex.Match3
{
    /// <summary>
    /// Rubbish that emitters drop in; it falls like a chip but only neighbouring matches and hits
    /// clear it.
    /// </summary>
    public class Trash : LeveledElement
    {
        public Trash(int level) : base(level)
        {
        }

        public override bool Falling => true;
    }
}
