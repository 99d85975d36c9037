/*
 * Sets ContainsPlagueMechanics when any slot's element, or a decorator's primary element, is a
 * Plague or a PlagueFactory. The scan stops at the first match and skips null or empty slots.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class InitPlagueCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            foreach (var slot in _game.Field) {
                if (slot == null || slot.Element == null) continue;

                var element = slot.Element;

                if (element is IDecorator decorator) {
                    element = decorator.GetPrimaryElement();
                }

                if (element is Plague || element is PlagueFactory) {
                    _game.ContainsPlagueMechanics = true;
                    break;
                }
            }
        }
    }
}
