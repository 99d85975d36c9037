/*
 * Approves a Sun for removal only when the reagent removing it is also a Sun.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class ComboRemoveSunElementGuard : IGuard<IElement, RemoveElementOptions> {
        public bool Approve(IElement element, RemoveElementOptions options) {
            return element is Sun && options.Reagent is Sun;
        }
    }
}
