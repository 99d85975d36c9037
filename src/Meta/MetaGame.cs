/*
 * Holds the settings-backed world and decoration tables, the current world and the archived
 * decoration ids, and derives experience from price.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ObroMex.Meta {
    public class MetaGame {

        private MetaGameSettings _settings;

        public MetaGame(MetaGameSettings settings) {
            ArchivedDecorations = new List<int>();

            _settings = settings;
        }

        public World CurrentWorld { get; set; }
        public List<int> ArchivedDecorations { get; private set; }
        public WorldPrototype[] WorldPrototypes => _settings.Worlds;
        public DecorationPrototype[] DecorationPrototypes => _settings.Decorations;

        public int ConvertPriceToExperience(int price) {
            // For example, price 200 gives 2^1.56 ≈ 2.95, plus 100 from integer halving; half of
            // that is 51.47, floored to 51.
            return (int)Mathf.Floor((Mathf.Pow(0.01f * (price * 2 - 200), 1.56f) + price / 2) / 2);
        }

        public WorldPrototype GetOpenedWorldOnStar(int star) {
            // Needs an exact NeedStars match; returns null when no world opens at that star count.
            return WorldPrototypes.FirstOrDefault(world => world.NeedStars == star);
        }
    }
}
