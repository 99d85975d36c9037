/*
 * A colored element that passes its color on to ColoredElement.
 */
namespace ObroMex.Match3
{
    public class Chip : ColoredElement
    {
        public Chip(ElementColor color) : base(color)
        {
        }
    }
}
