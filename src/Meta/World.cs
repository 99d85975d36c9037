/*
 * Runtime world that forwards identity fields to its prototype and owns a mutable decoration list;
 * Dispose only clears that list.
 */
using System.Collections.Generic;

namespace ObroMex.Meta {

    public class World {

        private readonly WorldPrototype _prototype;

        public World(WorldPrototype prototype) {
            _prototype = prototype;
            Decorations = new List<Decoration>();
        }

        public List<Decoration> Decorations { get; private set; }
        public int PrototypeId => _prototype.Id;
        public string Sid => _prototype.Sid;
        public string Name => _prototype.Name;
        public int NeedStars => _prototype.NeedStars;

        public void Dispose() {
            Decorations.Clear();
        }
    }
}
