using System.Linq;

namespace ObroMex.Match3
{
    /// <summary>
    /// The slots of one match, in any order.
    /// </summary>
    public class Match
    {
        public Match(Slot[] slots)
        {
            Slots = slots;
        }

        public Slot[] Slots { get; private set; }

        /// <summary>
        /// The slot nearest the mean position of the match, e.g. the middle one of a straight line
        /// of five; on a tie the first in Slots.
        /// </summary>
        public Slot Center
        {
            get
            {
                var meanX = Slots.Average(slot => slot.Position.x);
                var meanY = Slots.Average(slot => slot.Position.y);
                return Slots.OrderBy(slot =>
                    (slot.Position.x - meanX) * (slot.Position.x - meanX) +
                    (slot.Position.y - meanY) * (slot.Position.y - meanY)).First();
            }
        }
    }
}
