/*
 * Runs a three-step tutorial, shown once, that walks a level 8 player with an available daily
 * bonus through opening and claiming it. ShouldBeShown checks the player's state and a PlayerPrefs
 * marker. Execute is a coroutine that drives a TutorialView, showing and hiding steps as it waits
 * on the push-window signal, the daily-bonus-requested signal and the view's confirm button. The
 * UI stays locked except while the player picks a basket. Each step's overlay comes from a static
 * builder method.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class DailyBonusTutorialController : ITutorialController<TutorialView>
    {
        /// <summary>
        /// Only the key's presence in PlayerPrefs matters, not the stored value; its presence marks
        /// the tutorial as seen.
        /// </summary>
        private const string PlayerPrefsKey = "daily_bonus_tutorial";
        
        [Inject]
        private Player _player;
        [Inject]
        private PushWindowSignal _pushWindowSignal;
        [Inject]
        private DailyBonusRequestedSignal _dailyBonusRequestedSignal;

        public bool ShouldBeShown()
        {
            // True only at exactly level 8, so a player who first gets here at level 9 never sees
            // it.
            return _player.Level == 8 && _player.DailyBonusExist() && !PlayerPrefs.HasKey(PlayerPrefsKey);
        }

        public IEnumerator Execute(TutorialView view)
        {
            // Written before the first yield, so a run that stops midway still counts as shown and
            // ShouldBeShown stays false afterwards.
            PlayerPrefs.SetInt(PlayerPrefsKey, 1);
            
            view.LockUI();
            view.ShowTutorial(DailyBonusTutorialStep1());
            
            yield return new WaitForSignal(_pushWindowSignal);
            
            view.HideTutorial();
            
            yield return new WaitForSeconds(1);
            view.ShowTutorial(DailyBonusTutorialStep2());
            // Released only after step 2 is on screen so the player can tap a basket; it is locked
            // again once the bonus is requested.
            view.ReleaseUI();
            
            yield return new WaitForSignal(_dailyBonusRequestedSignal);
            
            view.LockUI();
            view.HideTutorial();
            
            yield return new WaitForSeconds(3);
            view.ShowTutorial(DailyBonusTutorialStep3());
            // The two lambdas let WaitForEvent attach its own handler to ConfirmButtonClicked and
            // detach it, so the coroutine resumes on the Continue click.
            yield return new WaitForEvent(
                handler => view.ConfirmButtonClicked += handler,
                handler => view.ConfirmButtonClicked -= handler);
            view.HideTutorial();
            view.ReleaseUI();
        }

        private static TutorialOptions DailyBonusTutorialStep1()
        {
            return new TutorialOptions
            {
                Blackout = true,
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.5f, .5f),
                    Speech = T.GetString("Hey! You can get a daily prize!\nLet's go fetch it!")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "DailyBonusButton",
                    Orientation = TutorialOptions.PointerOrientation.Left
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        // Same id as the pointer target, so the button the arrow points at is the
                        // element marked interactive.
                        Element = "DailyBonusButton",
                        Interactive = true
                    }
                }
            };
        }

        private static TutorialOptions DailyBonusTutorialStep2()
        {
            return new TutorialOptions
            {
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.2f, .8f),
                    Speech = T.GetString("Open one of the baskets.\nEach one contains an amazing prize.")
                }
            };
        }
        
        private static TutorialOptions DailyBonusTutorialStep3()
        {
            return new TutorialOptions
            {
                Blackout = true,
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.5f, .5f),
                    Speech = T.GetString("Come back tomorrow and get another prize!"),
                    ConfirmText = T.GetString("Continue")
                }
            };
        }
    }
}
