/*
 * Approves a Sun unless the reagent is also a Sun, which is the combo guard's case.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class RemoveSunElementGuard : IGuard<IElement, RemoveElementOptions> {
        public bool Approve(IElement element, RemoveElementOptions options) {
            return element is Sun && !(options.Reagent is Sun);
        }
    }
}
