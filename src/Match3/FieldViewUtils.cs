/*
 * Converts between integer grid cells and world positions on a square 0.78-unit tile grid. It also
 * holds the sorting-order constants for the field's visual layers.
 */
using UnityEngine;

namespace ObroMex.Match3
{
    public static class FieldViewUtils
    {
        public static class Layers
        {
            /// <summary>
            /// Underworld is left at its default of 0, and each following layer is 100 higher, up
            /// to Messages at 900.
            /// </summary>
            public static readonly int Underworld;
            public static readonly int Floor = 100;
            public static readonly int Base = 200;
            public static readonly int Dirt = 300;
            public static readonly int Plague = 400;
            public static readonly int Screw = 500;
            public static readonly int Animation = 600;
            public static readonly int Walls = 700;
            public static readonly int Portals = 800;
            public static readonly int Messages = 900;
        }

        public static readonly Vector2 TileSize = new Vector2(0.78f, 0.78f);

        /// <summary>
        /// Returns the centre of a cell by scaling its index by the tile size and adding half a
        /// tile. For example, (2,1) gives (1.56,0.78) + (0.39,0.39) = (1.95,1.17).
        /// </summary>
        public static Vector2 ToWorldCoords(Vector2Int position)
        {
            return
                Vector2.Scale(position, TileSize) +
                TileSize / 2;
        }

        /// <summary>
        /// Inverse of ToWorldCoords, using floor division: (1.95,1.17) gives (2.5,1.5), which
        /// floors to (2,1). Floor rather than truncation sends small negatives such as -0.1 to cell
        /// -1, not 0.
        /// </summary>
        public static Vector2Int ToGridCoords(Vector2 position)
        {
            return new Vector2Int(
                (int) Mathf.Floor(position.x / TileSize.x),
                (int) Mathf.Floor(position.y / TileSize.y)
            );
        }
    }
}
