// Stands in for the A* Pathfinding Project's AstarData (Pathfinding): the graphs of an AstarPath, here one grid graph.
namespace Pathfinding
{
    public class AstarData
    {
        public GridGraph gridGraph = new GridGraph();
    }
}
