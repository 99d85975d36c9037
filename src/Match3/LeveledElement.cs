namespace ObroMex.Match3
{
    /// <summary>
    /// An obstacle with layers: a hit above level 1 leaves a copy one level lower (same skin), a
    /// hit at level 1 clears it. Neighbouring matches hit it.
    /// </summary>
    public abstract class LeveledElement : BaseElement
    {
        protected LeveledElement(int level)
        {
            // Level data may omit the level, which reads as 0.
            Level = level < 1 ? 1 : level;
        }

        public int Level { get; private set; }

        public override bool RemoveOnRemoveNear => true;

        public override IElement NextState()
        {
            if (Level <= 1)
                return null;

            var next = (LeveledElement) Clone();
            next.Level = Level - 1;
            return next;
        }
    }
}
