/*
 * Base for booster effect views; Emit plays one, the factory builds one per booster type.
 */
using System;
using Zenject;

namespace ObroMex.Match3 {
    public abstract class BoosterAnimationView : View {
        public abstract void Emit(Action onComplete);

        public class Factory : PlaceholderFactory<BoosterType, BoosterAnimationView> {
        }
    }
}
