/*
 * Approves an action only while the game reports its field at rest.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class FieldAtRestGuard : IGuard {
        [Inject] private Game _game;

        public bool Approve() {
            return _game.FieldAtRest();
        }
    }
}
