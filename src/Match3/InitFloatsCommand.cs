/*
 * Sets ContainsFloatsMechanics when any slot is a float emitter or holds a Float, unwrapping a
 * decorator to its primary element. The scan stops at the first hit and never clears the flag.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class InitFloatsCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            foreach (var slot in _game.Field) {
                if (slot == null) continue;

                // The emitter check runs before the element check, so an emitter slot sets the
                // flag even when it is empty.
                if (slot.FloatEmitter) {
                    _game.ContainsFloatsMechanics = true;
                    break;
                }

                if (slot.Element == null) continue;

                var element = slot.Element;

                if (element is IDecorator decorator) {
                    element = decorator.GetPrimaryElement();
                }

                if (element is Float) {
                    _game.ContainsFloatsMechanics = true;
                    break;
                }
            }
        }
    }
}
