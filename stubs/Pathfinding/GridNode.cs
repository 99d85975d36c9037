// Stands in for the A* Pathfinding Project's GridNode (Pathfinding): a node of a grid graph.
namespace Pathfinding
{
    public class GridNode : GraphNode
    {
    }
}
