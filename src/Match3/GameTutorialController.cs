/*
 * Runs one scripted tutorial step on a GameTutorialView: it locks the UI, shows the step from its
 * options, waits for the chosen exit condition, then hides the step and releases the UI. Instances
 * come from the nested Zenject factory with the options as parameter.
 */
using System.Collections;
using Zenject;

namespace ObroMex.Match3
{
    public class GameTutorialController : ITutorialController<GameTutorialView>
    {
        public class Factory : PlaceholderFactory<GameTutorialOptions, GameTutorialController>
        {
        }

        [Inject]
        private MoveMadeSignal _moveMadeSignal;

        private GameTutorialOptions _options;

        public GameTutorialController(GameTutorialOptions options)
        {
            _options = options;
        }

        public IEnumerator Execute(GameTutorialView view)
        {
            view.LockUI();
            view.ShowTutorial(_options);
            // Only a Move exit lets touches reach the board, because that step can end only when
            // the player makes a move.
            view.PassGameFieldInteraction = _options.ExitCondition == GameTutorialOptions.ExitConditionType.Move;

            if (_options.ExitCondition == GameTutorialOptions.ExitConditionType.Backdrop)
            {
                // The lambdas add and remove the wait's handler on the view event. If
                // ExitCondition matches none of the three cases, nothing is awaited and the step
                // hides in the same pass.
                yield return new WaitForEvent((handler) => view.BackdropClicked += handler,
                    (handler) => view.BackdropClicked -= handler);
            }

            if (_options.ExitCondition == GameTutorialOptions.ExitConditionType.Confirm)
            {
                yield return new WaitForEvent((handler) => view.ConfirmButtonClicked += handler,
                    (handler) => view.ConfirmButtonClicked -= handler);
            }

            if (_options.ExitCondition == GameTutorialOptions.ExitConditionType.Move)
            {
                yield return new WaitForSignal(_moveMadeSignal);
            }

            view.HideTutorial();
            view.ReleaseUI();
        }

        public bool ShouldBeShown()
        {
            return true;
        }
    }
}
