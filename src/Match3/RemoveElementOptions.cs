namespace ObroMex.Match3
{
    /// <summary>
    /// How a removal came about. A struct: callers pass default and change copies of it without
    /// touching the original.
    /// </summary>
    public struct RemoveElementOptions
    {
        /// <summary>
        /// The bonus element (bomb or sun) whose effect caused this removal.
        /// </summary>
        public IElement Source { get; set; }

        /// <summary>
        /// The element this one was swapped with, for reactions.
        /// </summary>
        public IElement Reagent { get; set; }

        /// <summary>
        /// The removed neighbour or cover whose removal passed this hit on.
        /// </summary>
        public IElement RecoilSource { get; set; }

        public bool Secondary { get; set; }

        /// <summary>
        /// Set by the developer tool's removal; nothing reads it.
        /// </summary>
        public bool Sudo { get; set; }

        public bool Silent { get; set; }

        public BoosterType? Booster { get; set; }
    }
}
