/*
 * A covering decorator whose constructor just forwards the level to its base.
 */
namespace ObroMex.Match3
{
    public class RopeDecorator : CoveringDecorator
    {
        public RopeDecorator(int level) : base(level)
        {
        }
    }
}
