// Stands in for the A* Pathfinding Project's VersionedMonoBehaviour (Pathfinding): the base of its components.
namespace Pathfinding
{
    using UnityEngine;

    public abstract class VersionedMonoBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }
}
