/*
 * Static helpers for grid and vector distance, bounds checks, in-place array shuffling and cubic
 * Bezier evaluation.
 */
namespace ObroMex
{
    using Newtonsoft.Json.Linq;
    using UnityEngine;

    public static class Utils
    {
        private static readonly System.Random Rnd = new System.Random();

        /// <summary>
        /// Fisher–Yates shuffle in place: walking n down from the end, each slot swaps with a
        /// random index from 0 to n inclusive, using the shared Random instance.
        /// </summary>
        public static void Shuffle<T>(this T[] items)
        {
            int n = items.Length;
            while (n > 1)
            {
                n--;
                int k = Rnd.Next(n + 1);
                T value = items[k];
                items[k] = items[n];
                items[n] = value;
            }
        }

        /// <summary>
        /// For example, (1,2) to (4,0) is 3 + 2 = 5.
        /// </summary>
        public static int Manhattan(Vector2Int a, Vector2Int b)
        {
            return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y);
        }

        public static float Manhattan(Vector2 a, Vector2 b)
        {
            return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y);
        }

        public static bool VectorWithinBounds(Vector2Int vector, Vector2Int from, Vector2Int to)
        {
            // Lower bounds are inclusive and upper bounds exclusive: with from (0,0) and to (5,5),
            // x 4 passes and x 5 fails.
            return vector.x >= from.x && vector.x < to.x &&
                   vector.y >= from.y && vector.y < to.y;
        }

        public static bool CoordsWithinBounds(int x, int y, Vector2Int from, Vector2Int to)
        {
            return x >= from.x && x < to.x &&
                   y >= from.y && y < to.y;
        }

        /// <summary>
        /// Evaluates a cubic Bezier by repeated interpolation: three lerps between control points,
        /// two between those, then one. A t of 0 gives a and a t of 1 gives d; Vector3.Lerp clamps
        /// t to that range.
        /// </summary>
        public static Vector3 Bezier(float t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            var firstPair = Vector3.Lerp(a, b, t);
            var secondPair = Vector3.Lerp(b, c, t);
            var thirdPair = Vector3.Lerp(c, d, t);

            // first-level
            var firstLerp = Vector3.Lerp(firstPair, secondPair, t);
            var secondLerp = Vector3.Lerp(secondPair, thirdPair, t);

            // final
            return Vector3.Lerp(firstLerp, secondLerp, t);
        }
    }
}
