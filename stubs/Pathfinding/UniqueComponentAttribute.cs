// Stands in for the A* Pathfinding Project's UniqueComponentAttribute (Pathfinding): an editor hint, no effect here.
namespace Pathfinding
{
    using System;

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class UniqueComponentAttribute : Attribute
    {
        public string tag;
    }
}
