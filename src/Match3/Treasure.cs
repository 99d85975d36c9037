namespace ObroMex.Match3
{
    /// <summary>
    /// A chest under layers of dirt; the treasures task counts it when its last layer goes.
    /// </summary>
    public class Treasure : LeveledElement
    {
        public Treasure(int level) : base(level)
        {
            Skin = RandomSkin();
        }

        public int Skin { get; private set; }
    }
}
