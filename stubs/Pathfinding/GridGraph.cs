// Stands in for the A* Pathfinding Project's GridGraph (Pathfinding): its bounds and nodes (none, as nothing is scanned).
namespace Pathfinding
{
    using UnityEngine;

    public class GridGraph
    {
        public Vector3 center;

        public Vector2 unclampedSize;

        public GridNode[] nodes = new GridNode[0];

        public int CountNodes()
        {
            return nodes.Length;
        }
    }
}
