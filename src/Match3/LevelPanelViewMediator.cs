/*
 * Writes the game's level into the panel once on registration; it subscribes to nothing, so
 * OnRemove has nothing to undo.
 */
using TMPro;
using Zenject;

namespace ObroMex.Match3
{
    public class LevelPanelViewMediator : Mediator<LevelPanelView>
    {
        [Inject]
        private Game _game;

        public override void OnRegister()
        {
            View.Initialize(_game.Level);
        }

        public override void OnRemove()
        {
        }
    }
}
