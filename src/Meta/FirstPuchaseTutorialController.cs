/*
 * Guides a level 2 player with no experience yet and at least 200 soft currency through buying a
 * first decoration. Execute is a coroutine over a TutorialView that advances on a fixed chain of
 * waits: a window push, a decoration acquire starting, the acquire being accepted, a player
 * experience update and finally a confirm click. Each step's overlay comes from one of four static
 * builders. The UI is locked for most of the flow and is released only while step 3 is shown. When
 * the flow finishes, it pushes the game loop window.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class FirstPuchaseTutorialController : ITutorialController<TutorialView>
    {
        /// <summary>
        /// Inclusive threshold: 200 coins qualify, 199 do not.
        /// </summary>
        private const int MinSoftCurrencyAmount = 200;
        
        [Inject]
        private Player _player;
        [Inject]
        private PushWindowSignal _pushWindowSignal;
        [Inject]
        private DecorationAcquireStartedSignal _decorationAcquireStartedSignal;
        [Inject]
        private DecorationAcquireAcceptedSignal _decorationAcquireAcceptedSignal;
        [Inject]
        private PlayerExperienceUpdateSignal _playerExperienceUpdateSignal;
        
        public bool ShouldBeShown()
        {
            // All three conditions must hold. For example, level 2 with 0 experience and 250 coins
            // shows the tutorial, while any experience at all skips it.
            return _player.Level == 2 && _player.Experience == 0 && _player.SoftCurrency >= MinSoftCurrencyAmount;
        }
        
        
        public IEnumerator Execute(TutorialView view)
        {
            view.LockUI();
            view.ShowTutorial(FirstPurchaseTutorialStep1());
            
            yield return new WaitForSignal(_pushWindowSignal);

            view.HideTutorial();

            yield return new WaitForSeconds(0.5f);
            // The UI stays locked here; AcquireDecorationButton is the only element step 2 marks
            // interactive.
            view.ShowTutorial(FirstPurchaseTutorialStep2());
            
            yield return new WaitForSignal(_decorationAcquireStartedSignal);
            view.HideTutorial();

            yield return new WaitForSeconds(1);
            view.ShowTutorial(FirstPurchaseTutorialStep3());
            // Released after step 3 appears so the decoration control panel can be used; it is
            // locked again once the acquire is accepted.
            view.ReleaseUI();

            yield return new WaitForSignal(_decorationAcquireAcceptedSignal);
            view.LockUI();
            view.HideTutorial();
            
            // After the acquire is accepted, the overlay stays hidden and the UI locked until the
            // next PlayerExperienceUpdateSignal arrives.
            yield return new WaitForSignal(_playerExperienceUpdateSignal);
            view.ShowTutorial(FirstPurchaseTutorialStep4());
            yield return new WaitForEvent(
                handler => view.ConfirmButtonClicked += handler,
                handler => view.ConfirmButtonClicked -= handler);
            view.HideTutorial();
            
            view.ReleaseUI();

            // Fired only after the confirm click and ReleaseUI, so the game loop window is pushed
            // once the tutorial overlay is hidden.
            _pushWindowSignal.Fire(typeof(GameLoopWindow), new GameLoopWindowOptions());
        }

        private static TutorialOptions FirstPurchaseTutorialStep1()
        {
            return new TutorialOptions
            {
                Blackout = true,
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.45f, .45f),
                    Speech = T.GetString("Hooray! Coins!\nLet's go to the store and buy\ndecorations for our Ranch area.")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "DecorationStoreButton",
                    Orientation = TutorialOptions.PointerOrientation.Top
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        Element = "DecorationStoreButton",
                        Interactive = true
                    }
                }
            };
        }

        private static TutorialOptions FirstPurchaseTutorialStep2()
        {
            return new TutorialOptions
            {
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.6f, .45f),
                    Speech = T.GetString("Let's buy this decoration!\nClick on it.")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "AcquireDecorationButton",
                    Orientation = TutorialOptions.PointerOrientation.Right
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        Element = "AcquireDecorationButton",
                        Interactive = true
                    }
                }
            };
        }
        
        private static TutorialOptions FirstPurchaseTutorialStep3()
        {
            return new TutorialOptions
            {
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.2f, .7f),
                    Speech = T.GetString("You can move or resize the decoration.\nPlease click on the green button to confirm your purchase!")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "DecorationControlPanelAcceptButton",
                    Orientation = TutorialOptions.PointerOrientation.Top
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        // The pointer targets the accept button, but the whole
                        // DecorationControlPanel is marked interactive. DeclineDecorationButton is
                        // listed separately with Interactive false.
                        Element = "DecorationControlPanel",
                        Interactive = true
                    },
                    new TutorialOptions.PulledElementData
                    {
                        Element = "DeclineDecorationButton",
                        Interactive = false
                    }
                }
            };
        }
        
        private static TutorialOptions FirstPurchaseTutorialStep4()
        {
            return new TutorialOptions
            {
                Blackout = true,
                Narrator = new TutorialOptions.NarratorData
                {
                    Position = new Vector2(.4f, .4f),
                    Speech = T.GetString("Buy decorations to increase your Ranch's\nbeauty and earn awesome rewards!"),
                    ConfirmText = T.GetString("Continue")
                },
                ElementPointer = new TutorialOptions.ElementPointerData
                {
                    Element = "StarsPanel",
                    Orientation = TutorialOptions.PointerOrientation.Right
                },
                PulledElements = new TutorialOptions.PulledElementData[]
                {
                    new TutorialOptions.PulledElementData
                    {
                        // The stars panel is pulled with Interactive false, so step 4 moves on
                        // only through the narrator's Continue confirm.
                        Element = "StarsPanel",
                        Interactive = false
                    }
                }
            };
        }
    }
}
