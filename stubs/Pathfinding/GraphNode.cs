// Stands in for the A* Pathfinding Project's GraphNode (Pathfinding): a node's position and whether it can be walked.
namespace Pathfinding
{
    public abstract class GraphNode
    {
        public Int3 position;

        public bool Walkable { get; } = true;
    }
}
