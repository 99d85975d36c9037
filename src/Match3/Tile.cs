namespace ObroMex.Match3
{
    /// <summary>
    /// A grass tile under a cell, levels 1 and 2. It is hit when what lies over it is removed, or
    /// when a hit finds no element to take it; each hit takes one level off.
    /// </summary>
    public class Tile : IFloor
    {
        private static int _lastUid;

        private FloorState _state = FloorState.Idle;

        public Tile(int level)
        {
            Uid = ++_lastUid;
            // Level data may give 0, which counts as one layer.
            Level = level < 1 ? 1 : level;
        }

        public int Uid { get; private set; }
        public Slot Slot { get; set; }
        public int Level { get; private set; }

        public bool NotBusy => _state == FloorState.Idle;

        public void Dispose()
        {
        }

        public bool Removable => true;
        public bool Removed => _state == FloorState.Removed;
        public bool RemoveOnRemoveOver => true;

        public bool CanBeRemoved(RemoveElementOptions options)
        {
            return _state == FloorState.Idle;
        }

        public void Remove()
        {
            _state = FloorState.Removed;
        }

        public IFloor NextState()
        {
            return Level > 1 ? new Tile(Level - 1) : null;
        }
    }
}
