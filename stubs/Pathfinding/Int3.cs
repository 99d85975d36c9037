// Stands in for the A* Pathfinding Project's Int3 (Pathfinding): a position in thousandths of a world unit.
namespace Pathfinding
{
    using UnityEngine;

    public struct Int3
    {
        private const float Precision = 0.001f;

        private int _x;
        private int _y;
        private int _z;

        public static explicit operator Vector3(Int3 value)
        {
            return new Vector3(value._x * Precision, value._y * Precision, value._z * Precision);
        }
    }
}
