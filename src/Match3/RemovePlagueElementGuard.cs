/*
 * Approves any Plague for removal handling, ignoring the options.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class RemovePlagueElementGuard : IGuard<IElement, RemoveElementOptions> {
        public bool Approve(IElement element, RemoveElementOptions options) {
            return element is Plague;
        }
    }
}
