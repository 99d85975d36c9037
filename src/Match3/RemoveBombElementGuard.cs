/*
 * Approves any Bomb for removal handling, ignoring the options.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class RemoveBombElementGuard : IGuard<IElement, RemoveElementOptions> {
        public bool Approve(IElement element, RemoveElementOptions options) {
            return element is Bomb;
        }
    }
}
