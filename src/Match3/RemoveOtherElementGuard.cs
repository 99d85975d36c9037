/*
 * Approves every element that is not a Bomb, Plague or Sun, the types the other removal guards
 * take.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class RemoveOtherElementGuard : IGuard<IElement, RemoveElementOptions> {
        public bool Approve(IElement element, RemoveElementOptions options) {
            return !(element is Bomb) && !(element is Plague) && !(element is Sun);
        }
    }
}
