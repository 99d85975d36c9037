// Stands in for the A* Pathfinding Project's AstarPath component (global namespace): holds the graph; scanning finds nothing here.
using Pathfinding;

public class AstarPath : VersionedMonoBehaviour
{
    public AstarData data = new AstarData();

    /// <summary>Would rebuild the graphs from the scene's colliders; the stand-in's grid stays as it is.</summary>
    public void Scan()
    {
    }
}
