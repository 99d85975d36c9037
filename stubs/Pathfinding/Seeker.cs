// Stands in for the A* Pathfinding Project's Seeker (Pathfinding): a path request becomes the AIPath's destination.
namespace Pathfinding
{
    using UnityEngine;

    public class Seeker : VersionedMonoBehaviour
    {
        public void StartPath(Vector3 start, Vector3 end)
        {
            GetComponent<AIPath>().destination = end;
        }
    }
}
