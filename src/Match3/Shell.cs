namespace ObroMex.Match3
{
    /// <summary>
    /// A chicken in its shell; the shells task counts it when its last layer goes.
    /// </summary>
    public class Shell : LeveledElement
    {
        public Shell(int level) : base(level)
        {
        }
    }
}
