/*
 * Decides what the pet does by turning game signals and pet events into queued steps on the
 * PetView. The scene-appear signal subscribes to the pet's events and initializes it. Each time
 * the pet runs out of work, OnReadyToNewScene picks a behaviour: a greeting the first time in the
 * process, a reaction to the last game result once per mediator, and otherwise a random idle,
 * sleep or chatter routine. Clicks and feeding force a behaviour by resetting the pet's queue
 * first. Behaviours only enqueue animations and lines, and the PetView plays them in order.
 */
using System;
using ObroMex.Match3;
using UnityEngine;
using Zenject;
using Object = System.Object;

namespace ObroMex.Meta
{
    public class PetViewMediator : Mediator<PetView>
    {
        /// <summary>
        /// Static, so the greeting plays only on the first ready event since the program started,
        /// not once per scene.
        /// </summary>
        private static bool _enterGame = true;
        [Inject]
        private Player _player;

        /// <summary>
        /// Optional, so the mediator also works when no game result is bound; null means there is
        /// no result to react to.
        /// </summary>
        [Inject(Optional = true)]
        private GameResult _gameResult;

        [Inject]
        private FeedPetSignal _feedPetSignal;
        
        [Inject]
        private SceneAppearSignal _sceneAppearSignal;
        
        [Inject]
        private HardCurrencyBonusCollectSignal _hardCurrencyBonusCollectSignal;

        [Inject]
        private SoftCurrencyBonusCollectSignal _softCurrencyBonusCollectSignal;

        [Inject]
        private PetFedSignal _petFedSignal;

        [Inject]
        private PetNameUpdateSignal _petNameUpdateSignal;
        
        /// <summary>
        /// The behaviour most recently started. SetBehaviour skips a request for the same one, and
        /// the field is cleared when the pet walks or before a random pick.
        /// </summary>
        private Action _currentBehaviour;

        /// <summary>
        /// Per instance, so the game result is examined at most once per mediator.
        /// </summary>
        private bool _gameResultCheck = false;
        
        /// <summary>
        /// Static streak counters kept across scenes: a win increments _wins and clears _losses,
        /// and a loss does the reverse.
        /// </summary>
        private static int _wins;
        private static int _losses;

        public override void OnRegister()
        {
            _sceneAppearSignal.Listen(OnSceneAppear);
            _petNameUpdateSignal.Listen(View.UpdatePetName);
            _petFedSignal.Listen(OnPetFed);
        }

        public override void OnRemove()
        {
            _sceneAppearSignal.Unlisten(OnSceneAppear);
            _petNameUpdateSignal.Unlisten(View.UpdatePetName);
            _petFedSignal.Unlisten(OnPetFed);
        }

        private void OnSceneAppear()
        {
            View.ReadyToNewScene += OnReadyToNewScene;
            View.PetClicked += OnPetClicked;
            View.PetWalked += OnPetWalked;
            View.Initialize(_player.PetIsHungry(), _player.PetName);
        }
        private void OnPetFed(int softCurrency, int hardCurrency)
        {
            // Hunger is cleared before forcing FeedBehaviour, so IdleStates created afterwards use
            // the non-hungry animation.
            View.IsHungry = false;
            SetBehaviour(FeedBehaviour, true);
            // Each currency with a positive amount gets its own flying heap, created at the pet
            // and handed to the collect signal.
            if (hardCurrency > 0)
            {
                _hardCurrencyBonusCollectSignal.Fire(hardCurrency, View.CreateFlyHeap(true, hardCurrency));
            }

            if (softCurrency > 0)
            {
                _softCurrencyBonusCollectSignal.Fire(softCurrency, View.CreateFlyHeap(false, softCurrency));

            }
        }

        private void OnPetClicked()
        {
            // A hungry pet answers clicks by requesting feeding instead of talking.
            if (View.IsHungry)
            {
                _feedPetSignal.Fire();
                return;
            }
            
            SetBehaviour(ClickBehaviour, true);
        }

        private void OnPetWalked()
        {
            // Clearing the current behaviour after a walk lets the same behaviour be chosen again,
            // such as a second click while walking.
            _currentBehaviour = null;
        }

        private void OnReadyToNewScene()
        {
            // The greeting path returns before the result check, so a game result is handled on
            // the following ready event.
            if (_enterGame)
            {
                SetBehaviour(EnterGameBehaviour, true);
                _enterGame = false;
                return;
            }
            if (!_gameResultCheck)
            {
                _gameResultCheck = true;
                // With a result present, every branch returns; without one, control falls through
                // to the random pick.
                if (_gameResult != null)
                {
                    if (_gameResult.InstantExit)
                    {
                        SetBehaviour(InstantExitGameBehaviour, true);
                    }
                    else if (_gameResult.Win)
                    {
                        SetBehaviour(WinGameBehaviour, true);
                    }
                    else if (!_gameResult.Win)
                    {
                        SetBehaviour(LoseGameBehaviour, true);
                    }
                    return;
                }
            }

            // Cleared first so SetBehaviour never skips the random pick, even when the same
            // routine was picked last time.
            _currentBehaviour = null;
            // rnd runs from 0 to 99. A fed pet sleeps on 0-9 (10%), chats on 10-19 (10%) and idles
            // silently otherwise (80%); a hungry pet always takes the silent idle branch, which
            // has its own hunger lines.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (!View.IsHungry && rnd < 10)
            {
                SetBehaviour(SleepBehaviour);
            }
            else if (!View.IsHungry && rnd < 20)
            {
                SetBehaviour(RandomSpeechBehaviour); 
            }
            else
            {
                SetBehaviour(SilentIdleBehaviour);
            }
        }

        private void SetBehaviour(Action behaviour, bool force = false)
        {
            // Requests for the running behaviour are ignored, so repeated clicks during a click
            // reply don't restart it. Delegates made from the same method on the same object
            // compare equal, which is what makes this check work for method groups.
            if (_currentBehaviour == behaviour)
            {
                return;
            }

            if (force)
            {
                // Forcing clears the pet's queue and arms its interrupt, so the first step the
                // behaviour queues cuts off whatever the pet is doing.
                View.ResetAll();
            }
            _currentBehaviour = behaviour;
            behaviour();
        }

        private void FeedBehaviour()
        {
            // Queued order is a 0.1 s hungry clip, the eating clip, a thank-you line after 0.6 s,
            // then an idle loop until the line closes. The line starts together with the eating
            // clip, because NextState pulls a head speech alongside each body state.
            View.PlayByTime("hungry", 0.1f);
            View.Play("eat");
            
            string[] text = {
                T.GetString("Amazing!"),
                T.GetString("Delicious!"),
                T.GetString("Thank you!")
            };

            View.Say(text[UnityEngine.Random.Range(0, text.Length)], 3.2f, 0.6f);
            View.WaitSpeech(true);
        }

        private void EnterGameBehaviour()
        {
            // The 0.1 s idle is the step that interrupts after the reset. The greeting clip then
            // starts with the Hi! line, and the 3.5 s idle starts with the second line, replacing
            // Hi! if it is still showing.
            View.PlayByTime("idle", 0.1f); 
            View.Play("greeting");
            
            View.Say(T.GetString("Hi!"), 3.2f, 0.2f);
            View.PlayByTime("idle", 3.5f);
            

            string[] text = {
                T.GetString("I was waiting\nfor you!"),
                T.GetString("You're finally\nback!"),
                T.GetString("I've missed you\nso much!"),
                T.GetString("Come on!\nLet's play!")
            };

            View.Say(text[UnityEngine.Random.Range(0, text.Length)], 3.5f);
            View.WaitSpeech(true);
        }

        private void ClickBehaviour()
        {
            string[] text = {
                T.GetString("Why are you\nclicking on me?"),
                T.GetString("Awesome! Scratch\nmy other side please!"),
                T.GetString("Now, where\nwas I going?"),
                T.GetString("No-no,\nI'm not hungry yet.\nThanks for asking."),
                T.GetString("Do YOU know how\nto get to the library?"),
                T.GetString("Sorry, I'm\nvery busy..."),
                T.GetString("Now what\nwas I doing?"),
                T.GetString("Who are you?"),
                T.GetString("Aaaahhhhh..."),
                T.GetString("Hi!"),
                T.GetString("Did something\nhappen?"),
                T.GetString("Oh, yes,\nwhat's up?"),
                T.GetString("Do you need\nsomething?"),
                T.GetString("Who's there?"),
                T.GetString("Oh, is it time\nto go now?"),
                T.GetString("Did you missed me?\nI missed you!"),
                T.GetString("Let's hug!"),
                T.GetString("What's up?"),
                T.GetString("What was that?\nJust a second ago..."),
                T.GetString("There are so many\nspots to click\non other than me..."),
                T.GetString("Who's that\nbehind you?"),
                T.GetString("What do I\nhave to do now?"),
                T.GetString("Are you learning\nhow things work here?"),
                T.GetString("You can also click\non decorations.")
            };

            // Only a line is queued here. The forced interrupt exits the current state, and
            // NextState pairs a fresh IdleState with the line, so it appears at once.
            View.Say(text[UnityEngine.Random.Range(0, text.Length)], 3.0f);
        }

        private void SleepBehaviour()
        {
            // Queued without forcing, so it starts after the current idle ends. The two leading
            // lines each ride on an IdleState, and the wait holds until the second line closes.
            // The remaining lines ride on sleep_in and sleep_idle, with the snoring line appearing
            // after 5 s and lasting 8 s.
            View.Say(T.GetString("I've done so\nmuch today..."), 3.2f, 0.1f);
            View.Say(T.GetString("...I ran here, laid\nthere, ate here..."), 3.2f, 0.1f);
            View.WaitSpeech(true);
            View.Play("sleep_in");
            View.Say(T.GetString("...now I can\njust relax!"), 3.2f, 0.1f);
            View.Play("sleep_idle", 3);
            View.Say(T.GetString("ZzzzzZzzz"), 8f, 5f);
            View.Play("sleep_out");
        }

        private void RandomSpeechBehaviour()
        {
            // One idle clip carries the line, which appears after a 1 s delay.
            View.Play("idle");
            
            string[] text = {
                T.GetString("Are you learning\nhow things work here?"),
                T.GetString("Now what was\nI doing?"),
                T.GetString("Do YOU know how\nto get to the library?"),
                T.GetString("Now, where\nwas I going?"),
                T.GetString("Who are you?"),
                T.GetString("Hi!"),
                T.GetString("There's so much\nspace here!"),
                T.GetString("It's good to be at\nthe ranch in summer!"),
                T.GetString("Hm, I wonder what\nwill happen in\nother areas."),
                T.GetString("I wonder if there\nis fish on Mars?")
            };

            View.Say(text[UnityEngine.Random.Range(0, text.Length)], 3.5f, 1f);
        }

        private void InstantExitGameBehaviour()
        {
            View.Play("wink");
            
            string[][] text = {
                new string[]{
                    T.GetString("Why so fast?"),
                    T.GetString("Didn't you like\nthe level?")
                }, 
                new string[]{
                    T.GetString("What a level!\nAnyone would quit!")
                },
                new string[]{
                    T.GetString("You came back in\na split second!")
                },
                new string[]{
                    T.GetString("Are you fast, or\nam I just slow?")
                },
                new string[]{
                    T.GetString("What happened?"),
                    T.GetString("Back so soon?")
                },
                new string[]{
                    T.GetString("I thought you had\ngone to play..."),
                    T.GetString("Must've been\nmy imagination...")
                }, 
                new string[]{
                    T.GetString("I didn't expect\nyou so early..."),
                    T.GetString("Didn't you like\nthe level?")
                }
            };
            
            // Each chosen line is paired with an idle of the same 3.2 s as its display time, so
            // lines follow one another; only the first line gets a 0.2 s delay.
            string[] selectedText = text[UnityEngine.Random.Range(0, text.Length)];
            for (int i = 0; i < selectedText.Length; i++)
            {
                View.PlayByTime("idle", 3.2f);
                View.Say(selectedText[i], 3.2f, i != 0 ? 0 : 0.2f);
            }
        }
        
        private void WinGameBehaviour()
        {
            // A win extends the win streak and ends any losing streak, and from the second win in
            // a row the streak lines are used. For example, win then win gives _wins = 2 and a
            // pick from the four streak sets.
            _wins++;
            _losses = 0;
            
            View.PlayByTime("idle", 0.1f);
            
            string[][] text;
            if (_wins > 1)
            {
                text = new string[][]{
                    new string[]{
                        T.GetString("You won again! I didn't\neven have enough time to\nenjoy your last win!"),
                        T.GetString("Now I will be\nmuch happier!")
                    },
                    new string[]{
                        T.GetString("Hooray! Today is\na day of winning!")
                    },
                    new string[]{
                        T.GetString("You've won again!"),
                        T.GetString("I felt this morning\nthat today would\na great day!")
                    }, 
                    new string[]{
                        T.GetString("How do you win so many\nlevel in a row? Mm?"),
                        T.GetString("I bet you discovered\na secret formula...")
                    }
                };   
            }
            else
            {
                text = new string[][]{
                    new string[]{
                        T.GetString("The first treat\nof the day!"),
                        T.GetString("Congratulations!\nI hope you are not going\nto stop here?")
                    },
                    new string[]{
                        T.GetString("Hooray! Today is\na day of winning!")
                    },
                    new string[]{
                        T.GetString("Congratulations on\nyour first victory!"),
                        T.GetString("Hurry to the shop!")
                    }
                };
            }

            string[] selectedText = text[UnityEngine.Random.Range(0, text.Length)];
            for (int i = 0; i < selectedText.Length; i++)
            {
                View.PlayByTime("idle", 3.8f);
                View.Say(selectedText[i], 3.8f, i != 0 ? 0 : 0.2f);
            }
        }
        
        private void LoseGameBehaviour()
        {
            // Mirrors the win case: two losses in a row switch to the shorter encouragement set.
            _losses++;
            _wins = 0;
            
            View.PlayByTime("idle", 0.1f);
            
            string[][] text;
            if (_losses > 1)
            {
                text = new string[][]{
                    new string[]{
                        T.GetString("Don't worry!\nOne day you will do\nit for sure!")
                    },
                    new string[]{
                        T.GetString("You know what they say:\nTry, try, try again.")
                    }
                };
            }
            else
            {
                text = new string[][]{
                    new string[]{
                        T.GetString("Don't get down\non yourself!"),
                        T.GetString("You'll get it\nnext time!")
                    }, 
                    new string[]{
                        T.GetString("Even though you\nare playing great!"),
                        T.GetString("So you couldn't beat\none level. Who cares?")
                    },
                    new string[]{
                        T.GetString("Have you completed\nthe level? No way!"),
                        T.GetString("Must've been\na set-up!")
                    },
                };
            }

            string[] selectedText = text[UnityEngine.Random.Range(0, text.Length)];
            for (int i = 0; i < selectedText.Length; i++)
            {
                View.PlayByTime("idle", 3.8f);
                View.Say(selectedText[i], 3.8f, i != 0 ? 0 : 0.2f);
            }
        }
        
        private void SilentIdleBehaviour()
        {
            // rnd runs from 0 to 99. A fed pet idles 2 or 3 cycles on 0-19 (the upper bound of 4
            // is exclusive) and walks otherwise; a hungry pet complains on 0-49 and walks
            // otherwise.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (!View.IsHungry && rnd < 20)
            {
                View.Play("idle", UnityEngine.Random.Range(2, 4));
            }
            else if (View.IsHungry && rnd < 50)
            {
                string[] text = {
                    T.GetString("I wish it was\nlunchtime..."),
                    T.GetString("Feed me!"),
                    T.GetString("My stomach is\ngrowling..."),
                    T.GetString("I wish I had\na bone!")
                };
                
                View.Say(text[UnityEngine.Random.Range(0, text.Length)], 3.4f, 0.5f);
                // The 8 s thought bubble is queued after the spoken line in the same bubble slot,
                // so it appears on the state change after the line starts and replaces the line if
                // it is still up.
                View.Think(View.HungrySprite, 8);
            }
            else
            {
                // If the world offers no walkable spot, nothing moves, and a fed pet still queues
                // its greeting.
                View.TryRandomWalk();
                if (!View.IsHungry)
                {
                    View.Play("greeting");
                }
            }
        }
    }
}
