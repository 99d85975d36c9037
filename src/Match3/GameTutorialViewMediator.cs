/*
 * Receives tutorial-show requests and runs them one at a time. For each request it creates a
 * controller from the options and executes it against the view as a coroutine. A started signal
 * fires before the run and a finished signal after it.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class GameTutorialViewMediator : Mediator<GameTutorialView>
    {
        [Inject]
        private TutorialStartedSignal _tutorialStartedSignal;

        [Inject]
        private TutorialFinishedSignal _tutorialFinishedSignal;

        [Inject]
        private GameTutorialShowSignal _gameTutorialShowSignal;

        [Inject]
        private GameTutorialController.Factory _tutorialControllerFactory;

        /// <summary>
        /// Set for the whole coroutine. Requests that arrive while it is set are dropped, not
        /// queued.
        /// </summary>
        private bool _tutorialInProcess;

        public override void OnRegister()
        {
            _gameTutorialShowSignal.Listen(OnGameTutorialShow);

            View.Initialize();
        }

        public override void OnRemove()
        {
            _gameTutorialShowSignal.Unlisten(OnGameTutorialShow);
        }

        private IEnumerator ApplyTutorialRoutine(ITutorialController<GameTutorialView> tutorialController)
        {
            _tutorialInProcess = true;

            _tutorialStartedSignal.Fire();
            // Yielding the controller's Execute result makes the coroutine wait until that
            // tutorial completes before firing the finished signal.
            yield return tutorialController.Execute(View);
            _tutorialFinishedSignal.Fire();

            _tutorialInProcess = false;
        }

        private void OnGameTutorialShow(GameTutorialOptions tutorial)
        {
            if (!_tutorialInProcess)
            {
                // A new controller is created for each accepted request.
                StartCoroutine(ApplyTutorialRoutine(_tutorialControllerFactory.Create(tutorial)));
            }
        }
    }
}
