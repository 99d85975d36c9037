/*
 * Defines body states for the pet's queue, typed "State". Entering sets the Spine time scale and
 * plays the animation either looped until something calls Exit, or a fixed number of times. Exit
 * restores the saved time scale and calls PetView.NextState to advance the queue.
 */
namespace ObroMex.Meta
{
    class BaseState : IState
    {
        protected string _animationName;
        protected float _initialTimeScale;

        private int _repeat;
        private float _timeScale;

        public string Type { get; private set; }

        protected void Initialize(string animationName, int repeat = -1, float timeScale = 1)
        {
            Type = "State";
            _animationName = animationName;
            _repeat = repeat;
            _timeScale = timeScale;
        }

        public virtual void Enter(PetView pet)
        {
            _initialTimeScale = pet.DogAnimation.timeScale;
            pet.DogAnimation.timeScale = _timeScale;
            // A repeat of -1, the default, loops until exited from outside; WaitSpeechState and
            // MovingState depend on this.
            if (_repeat == -1)
            {
                pet.PlayAnimationLoop(_animationName);
            }
            else
            {
                NextAnimation(pet);
            }
        }

        public virtual void Exit(PetView pet)
        {
            pet.DogAnimation.timeScale = _initialTimeScale;
            pet.NextState();    
        }

        private void NextAnimation(PetView pet)
        {
            // Counts down before each play and exits after the play that reaches zero: with repeat
            // 3, the count goes 3→2, 2→1 and 1→0, one play each, then it exits.
            _repeat--;
            pet.PlayAnimation(_animationName, () => {
                if (_repeat == 0)
                {
                    Exit(pet);
                }
                else
                {
                    NextAnimation(pet);
                }
            });
        }
    }

    class IdleState : BaseState
    {
        public IdleState(bool IsHungry)
        {
            // Plays once, so each idle cycle ends in NextState, which is what makes an idle pet
            // ask for a new behaviour.
            Initialize(IsHungry ? "hungry" : "idle", 1);
        }
    }

    class WaitSpeechState : BaseState
    {
        public WaitSpeechState(bool IsHungry)
        {
            Initialize(IsHungry ? "hungry" : "idle");
        }

        public override void Enter(PetView pet)
        {
            if (pet.IsSpeakingNow())
            {
                base.Enter(pet);
            }
            else
            {
                // The time scale is recorded before the immediate exit so Exit restores the
                // current value instead of the field's default of 0.
                _initialTimeScale = pet.DogAnimation.timeScale;
                Exit(pet); 
            }
        }
    }

    class MovingState : BaseState
    {
        public MovingState(bool IsHungry)
        {
            Initialize(IsHungry ? "hungry_walk" : "walk");
        }

        public override void Exit(PetView pet)
        {
            pet.Stop();
            base.Exit(pet);
        }
    }

    class AnimationState : BaseState
    {
        public AnimationState(string animationName, int repeat = 1, float timeScale = 1)
        {
            Initialize(animationName, repeat, timeScale);
        }
    }
    
    class AnimationTimeState : BaseState
    {
        private float _time;

        public AnimationTimeState(string animationName, float time)
        {
            Initialize(animationName);
            _time = time;
        }

        public override void Enter(PetView pet)
        {
            // base.Enter is skipped here, so the scale has to be captured directly. The animation
            // loops for _time seconds regardless of its own length.
            _initialTimeScale = pet.DogAnimation.timeScale;
            pet.PlayAnimationTime(_animationName, _time, () => {
                Exit(pet);
            });
        }
    }
}
