/*
 * Runs the lobby tutorials on the tutorial view each time the scene appears. The candidates are
 * checked in a fixed order: first game, first purchase, daily bonus. ApplyTutorialRoutine sets
 * _tutorialInProcess for as long as a controller's Execute coroutine runs and fires the started
 * and finished signals around it. When the Facebook SDK is initialized, it also logs a start event
 * and a completion event carrying the tutorial name.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
	public class LobbyTutorialViewMediator : Mediator<TutorialView>
	{
		[Inject]
		SceneAppearSignal _sceneAppearSignal;
		[Inject]
		TutorialStartedSignal _tutorialStartedSignal;
		[Inject]
		TutorialFinishedSignal _tutorialFinishedSignal;
		[Inject]
		FirstPuchaseTutorialController _firstPurchaseTutorialController;
		[Inject]
		DailyBonusTutorialController _dailyBonusTutorialController;
		[Inject]
		FirstGameTutorialController _firstGameTutorialController;

		/// <summary>
		/// This flag is true from the start of a tutorial until its controller finishes. It stops a
		/// second tutorial from starting over a running one.
		/// </summary>
		bool _tutorialInProcess = false;

		public override void OnRegister()
		{
			_sceneAppearSignal.Listen(OnSceneAppear);
			View.Initialize();
		}

		public override void OnRemove()
		{
			_sceneAppearSignal.Unlisten(OnSceneAppear);
		}

		IEnumerator ApplyTutorialRoutine(string tutorialName, ITutorialController<TutorialView> tutorialController)
		{
			// Analytics events are skipped while the Facebook SDK is not initialized.
			if (FB.IsInitialized) {
				FB.LogAppEvent("mobile_tutorial_started", null, new Dictionary<string, object>() {
					{"name", tutorialName},
				});
			}

			_tutorialInProcess = true;
			_tutorialStartedSignal.Fire();
			// The routine waits here for the controller's own coroutine to finish before it
			// signals the end.
			yield return tutorialController.Execute(View);
			_tutorialFinishedSignal.Fire();
			_tutorialInProcess = false;

			if (FB.IsInitialized) {
				FB.LogAppEvent("mobile_tutorial_completed", null, new Dictionary<string, object>() {
					{"name", tutorialName},
				});
			}
		}

		void OnSceneAppear()
		{
			if (!_tutorialInProcess && _firstGameTutorialController.ShouldBeShown()) {
				// StartCoroutine runs the routine up to its first yield right away, so
				// _tutorialInProcess is already true when the next condition is checked and the
				// later tutorials are skipped.
				StartCoroutine(ApplyTutorialRoutine("firstGameTutorial", _firstGameTutorialController));
			}

			if (!_tutorialInProcess && _firstPurchaseTutorialController.ShouldBeShown()) {
				StartCoroutine(ApplyTutorialRoutine("firstPurchaseTutorial", _firstPurchaseTutorialController));
			}

			if (!_tutorialInProcess && _dailyBonusTutorialController.ShouldBeShown()) {
				StartCoroutine(ApplyTutorialRoutine("dailyBonusTutorial", _dailyBonusTutorialController));
			}
		}
	}
}
