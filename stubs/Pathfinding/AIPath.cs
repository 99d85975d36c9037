// Stands in for the A* Pathfinding Project's AIPath (Pathfinding): walks in a straight line to its destination.
namespace Pathfinding
{
    using System;
    using UnityEngine;

    /// <summary>
    /// With no graph to search, the path to the destination is the straight line: each frame the
    /// agent moves towards it (x and y, at a fixed speed) while canMove, until it is there.
    /// </summary>
    public class AIPath : VersionedMonoBehaviour, IAstarAI
    {
        private const float Speed = 5f;
        private static readonly Vector3 NoDestination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        public bool canMove = true;

        private Vector3 _destination = NoDestination;
        private bool _hasPath;
        private Vector3 _velocity;

        public Vector3 velocity => _velocity;

        public Vector3 destination
        {
            get { return _destination; }
            set
            {
                _destination = value;
                _hasPath = !float.IsInfinity(value.x);
            }
        }

        public bool reachedEndOfPath => _hasPath && Remaining().sqrMagnitude < 0.0001f;

        public bool pathPending => false;

        public Action onSearchPath { get; set; }

        public void SearchPath()
        {
            onSearchPath?.Invoke();
            destination = _destination;
        }

        public void Teleport(Vector3 newPosition, bool clearPath = true)
        {
            transform.position = newPosition;
            _velocity = Vector3.zero;
            _hasPath = false;
        }

        private Vector3 Remaining()
        {
            Vector3 position = transform.position;
            return new Vector3(_destination.x - position.x, _destination.y - position.y, 0f);
        }

        private void Update()
        {
            if (!canMove || !_hasPath || Time.deltaTime <= 0f)
            {
                _velocity = Vector3.zero;
                return;
            }
            Vector3 remaining = Remaining();
            float distance = remaining.magnitude;
            if (distance < 0.01f)
            {
                _velocity = Vector3.zero;
                return;
            }
            float step = Math.Min(Speed * Time.deltaTime, distance);
            Vector3 move = remaining * (step / distance);
            transform.position = transform.position + move;
            _velocity = move * (1f / Time.deltaTime);
        }
    }
}
