/*
 * A leveled element that picks its Skin once, in the constructor, from RandomSkin.
 */
namespace ObroMex.Match3
{
    public class Dirt : LeveledElement
    {
        public Dirt(int level) : base(level)
        {
            Skin = RandomSkin();
        }

        public int Skin { get; private set; }
    }
}
