using System.Collections.Generic;
using System.Linq;

namespace ObroMex.Match3
{
    /// <summary>
    /// A bonus made from a match of four or more, levels 1 to 4. It is fired by tapping it twice,
    /// by a hit, or at the end of a won level, and clears the cells of its waves one wave at a time.
    /// </summary>
    public class Bomb : BaseElement
    {
        /// <summary>
        /// Flat x,y offset pairs per wave. The wave shapes are not in the code (they follow the
        /// explode events of the absent animations); this takes wave 0 as the bomb's own cell and
        /// wave r as the square ring at distance r, so a level 1 bomb clears 3x3 and a level 4 bomb
        /// 9x9.
        /// </summary>
        public static readonly int[][] Waves = Enumerable.Range(0, 5).Select(GetRing).ToArray();

        public Bomb() : this(1)
        {
        }

        public Bomb(int level)
        {
            // Level data may omit the level, which reads as 0.
            Level = level < 1 ? 1 : level;
        }

        public int Level { get; set; }

        public override bool IsBooster => true;
        public override bool Explosive => true;
        public override bool Moving => true;
        public override bool Falling => true;

        public int GetNumberOfWaves()
        {
            return Level + 1;
        }

        private static int[] GetRing(int radius)
        {
            var coords = new List<int>();
            for (var y = -radius; y <= radius; y++)
            {
                for (var x = -radius; x <= radius; x++)
                {
                    if (System.Math.Max(System.Math.Abs(x), System.Math.Abs(y)) == radius)
                        coords.AddRange(new[] {x, y});
                }
            }

            return coords.ToArray();
        }
    }
}
