namespace ObroMex.Match3
{
    /// <summary>
    /// Shared state of board elements. An element is Idle, Moving (falling or emitted), Catched
    /// (held by an animation) or Removed (hit, still in its slot until the removal completes).
    /// The traits are fixed per type; subclasses override them.
    /// </summary>
    public abstract class BaseElement : IElement
    {
        private static int _lastUid;

        private ElementState _state = ElementState.Idle;

        protected BaseElement()
        {
            Uid = ++_lastUid;
        }

        public int Uid { get; private set; }
        public Slot Slot { get; set; }

        public virtual bool IsBooster => false;
        public bool NotBusy => _state == ElementState.Idle;

        /// <summary>
        /// Nothing to free. Views keep looking disposed elements up by reference, so the element
        /// stays intact.
        /// </summary>
        public void Dispose()
        {
        }

        public virtual bool Removable => true;
        public bool Removed => _state == ElementState.Removed;
        public virtual bool RemoveOnRemoveNear => false;

        /// <summary>
        /// A removed or caught element refuses, so a hit on it falls through to its floor and a
        /// second wave cannot pick it again. A hit passed on by a removed neighbour that itself
        /// breaks from its neighbours is refused, so one hit does not spread through a cluster of
        /// obstacles.
        /// </summary>
        public bool CanBeRemoved(RemoveElementOptions options)
        {
            if (_state == ElementState.Removed || _state == ElementState.Catched)
                return false;

            return options.RecoilSource == null || !options.RecoilSource.RemoveOnRemoveNear;
        }

        public void Remove()
        {
            _state = ElementState.Removed;
        }

        public virtual bool Matching => false;

        public bool CanBeMatched()
        {
            return Matching && _state == ElementState.Idle;
        }

        public virtual bool IsReact(IElement element)
        {
            return false;
        }

        public virtual bool IsMatch(IElement element)
        {
            return false;
        }

        public virtual bool Explosive => false;

        public virtual bool Falling => false;
        public virtual bool Moving => false;
        public bool FallBlocking => Falling;

        public bool CanMove()
        {
            return _state == ElementState.Idle;
        }

        public void Move()
        {
            _state = ElementState.Moving;
        }

        public bool MovingNow => _state == ElementState.Moving;

        public void NotifyMoveCompleted()
        {
            // A piece hit while it was falling stays removed.
            if (_state == ElementState.Moving)
                _state = ElementState.Idle;
        }

        public bool Catched => _state == ElementState.Catched;

        public void Catch()
        {
            _state = ElementState.Catched;
        }

        public void Release()
        {
            if (_state == ElementState.Catched)
                _state = ElementState.Idle;
        }

        /// <summary>
        /// A copy of the same type with a new Uid, idle and in no slot.
        /// </summary>
        public virtual IElement Clone()
        {
            var clone = (BaseElement) MemberwiseClone();
            clone.Uid = ++_lastUid;
            clone._state = ElementState.Idle;
            clone.Slot = null;
            return clone;
        }

        public virtual IElement NextState()
        {
            return null;
        }

        /// <summary>
        /// How many skins dirt, chests and weeds have is set by their absent assets; this takes
        /// three, numbered from 1 as the views name them.
        /// </summary>
        protected static int RandomSkin()
        {
            return UnityEngine.Random.Range(1, 4);
        }
    }
}
