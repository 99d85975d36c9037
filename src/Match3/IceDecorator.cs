/*
 * A covering decorator that only hands its level to CoveringDecorator.
 */
namespace ObroMex.Match3
{
    public class IceDecorator : CoveringDecorator
    {
        public IceDecorator(int level) : base(level)
        {
        }
    }
}
