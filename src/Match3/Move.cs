namespace ObroMex.Match3
{
    /// <summary>
    /// A possible player move. For a swap, Slots holds the two slots in swap order, with the
    /// reactions and matches it would make; a toggle holds its one slot and nothing else.
    /// </summary>
    public class Move
    {
        public Move(MoveType type, Slot slot) : this(type, new[] {slot}, new Reaction[0], new Match[0])
        {
        }

        public Move(MoveType type, Slot[] slots, Reaction[] reactions, Match[] matches)
        {
            Type = type;
            Slots = slots;
            Reactions = reactions;
            Matches = matches;
        }

        public MoveType Type { get; private set; }
        public Slot[] Slots { get; private set; }
        public Reaction[] Reactions { get; private set; }
        public Match[] Matches { get; private set; }
    }
}
