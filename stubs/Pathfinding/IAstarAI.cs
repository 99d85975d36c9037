// Stands in for the A* Pathfinding Project's IAstarAI (Pathfinding): what the movement scripts offer to other components.
namespace Pathfinding
{
    using System;
    using UnityEngine;

    public interface IAstarAI
    {
        Vector3 destination { get; set; }

        bool reachedEndOfPath { get; }

        bool pathPending { get; }

        Action onSearchPath { get; set; }

        void SearchPath();
    }
}
