/*
 * Shows a two-step tutorial on the first level, pointing the player first to PlayButton and then
 * to StartGameButton. ShouldBeShown requires level 1 and at least one health. Execute locks the UI
 * and shows step 1 with a blackout. It waits for the push-window signal, hides step 1, pauses half
 * a second and shows step 2. Nothing is written to PlayerPrefs, so only the level and health check
 * decides whether the tutorial runs.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class FirstGameTutorialController : ITutorialController<TutorialView>
    {
        [Inject]
        private Player _player;
        [Inject]
        private PushWindowSignal _pushWindowSignal;

        public bool ShouldBeShown()
        {
            // Level 1 with 0 health returns false.
            return _player.Level == 1 && _player.Health >= 1;
        }

        public IEnumerator Execute(TutorialView view)
        {
            view.LockUI();
            view.ShowTutorial(FirstGameTutorialStep1());
            yield return new WaitForSignal(_pushWindowSignal);
            view.HideTutorial();
            
            yield return new WaitForSeconds(0.5f);
            // The coroutine ends with step 2 still on screen and the UI still locked from LockUI;
            // StartGameButton is the only element step 2 marks interactive.
            view.ShowTutorial(FirstGameTutorialStep2());
        }

        private static TutorialOptions FirstGameTutorialStep1()
        {
            return new TutorialOptions
            {
                Blackout = true,
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.5f, .35f),
                    Speech = T.GetString("Hey! Let's beat the first level\nand earn some coins to\ndecorate our Ranch area!")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "PlayButton",
                    Orientation = TutorialOptions.PointerOrientation.Top
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        Element = "PlayButton",
                        Interactive = true
                    }
                }
            };
        }

        private static TutorialOptions FirstGameTutorialStep2()
        {
            return new TutorialOptions
            {
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "StartGameButton",
                    Orientation = TutorialOptions.PointerOrientation.Right
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        // The pointer and the pulled element name the same id, so the arrow's
                        // target is also the element left clickable.
                        Element = "StartGameButton",
                        Interactive = true
                    }
                }
            };
        }
    }
}
