/*
 * A leveled element that adds nothing beyond passing its level on.
 */
namespace ObroMex.Match3
{
    public class Rock : LeveledElement
    {
        public Rock(int level) : base(level)
        {
        }
    }
}
