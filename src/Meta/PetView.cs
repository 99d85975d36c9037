/*
 * Drives one pet on the meta scene, covering pathfinding movement, Spine animations and speech and
 * thought bubbles, all sequenced through a queue of IState objects. Entries typed "State" fill the
 * body slot _state, and entries typed "Speech" fill the bubble slot _speech. Each state's Exit
 * calls NextState, which starts the next queued body state or a fresh IdleState, plus a head
 * speech if there is one. When nothing is left, ReadyToNewScene fires so a listener can queue
 * more. Initialize and SetWorld must both run, in either order, before the first state begins.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using Spine.Unity;
using UnityEngine;
using Spine;
using Zenject;

namespace ObroMex.Meta
{
    public class PetView : View
    {
        [Inject]
        FlyHeapView.Factory _flyHeapViewFactory;

        [SerializeField]
        private Seeker _seeker;
        
        [SerializeField]
        private Renderer _viewRenderer;
        
        [SerializeField]
        private AIPath _aiPath;

        [SerializeField]
        public DogSpeechView DogSpeech;

        [SerializeField]
        public DogThoughtsView DogThoughts;       
        
        [SerializeField]
        public Sprite HungrySprite;

        [SerializeField]
        private DogNameView _dogNameView;
        
        /// <summary>
        /// Set by ResetAll and consumed by the next AddQueue, which then interrupts whatever is
        /// running so the new queue starts at once.
        /// </summary>
        private bool _isInitialized = false;
        private bool _isShown = false;
        private bool _reseted = false;

        private Bone _speechBone;
        private Transform _dogTransform;

        private Queue<IState> _queue;

        private IState _state;
        private IState _speech;

        private WorldView _worldView;

        public event System.Action ReadyToNewScene = () => {};

        public event System.Action PetClicked = () => {};

        public event System.Action PetWalked = () => {};

        public SkeletonAnimation DogAnimation { get; set; }

        private bool _isStopped = true;
        /// <summary>
        /// Changing this property drives movement transitions: going false enters MovingState, and
        /// going true exits a running MovingState, whose Exit calls NextState. Assigning the
        /// current value changes nothing.
        /// </summary>
        private bool IsStopped
        {
            get
            {
                return _isStopped;
            }
            set
            {
                if (_isStopped != value)
                {
                    if (value)
                    { 
                        if (_state is MovingState)
                        {
                            _state.Exit(this);
                        }
                    }
                    else
                    {
                        SetState(new MovingState(IsHungry));
                    }
                }

                _isStopped = value;
            }
        }

        public void OnClick()
        {
            PetClicked();
        }

        public int GetSortingOrder()
        {
            return _viewRenderer.sortingOrder;
        }

        public bool IsHungry { get; set; } = false;

        public void Initialize(bool petIsHungry, string petName)
        {
            IsHungry = petIsHungry;
            DogAnimation = GetComponentInChildren<SkeletonAnimation>();
            _speechBone = DogAnimation.skeleton.FindBone("speech_pivot");
            _queue = new Queue<IState>();
            _dogTransform = DogAnimation.transform;
            _isInitialized = true;
            
            PetClicked += ShowName;
            _dogNameView.Initialize(this, petName);

            // Starts the idle loop only if SetWorld has already placed the pet; otherwise Show
            // will start it.
            InitState();
        }

        public void SetWorld(WorldView worldView)
        {
            _worldView = worldView;
            Show(_worldView.GetEmptyPosition());
        }

        public void UpdatePetName(string petName)
        {
            _dogNameView.UpdatePetName(petName);
        }
        
        private void Show(Vector3 position)
        {
            transform.position = position;
            _aiPath.Teleport(position);
            _aiPath.canMove = false;
            // Sorting order is -100 times y, rounded, so lower pets draw in front: y = 1.234 gives
            // -123, y = -0.5 gives 50.
            _viewRenderer.sortingOrder = Mathf.RoundToInt(-1f * transform.position.y * 100);
            _isShown = true;
            
            
            InitState();
        }

        private void ShowName()
        {
            _dogNameView.ShowName();
        }
        
        private void InitState()
        {
            if (!_isInitialized || !_isShown)
            {
               return; 
            }

            DogAnimation.skeleton.SetSlotsToSetupPose();
            DogAnimation.Update(0);
            _reseted = false;
            // The backing field is set directly so the IsStopped setter does not fire a state
            // transition here.
            _isStopped = true;
            SetState(new IdleState(IsHungry));
            ReadyToNewScene();
        }

        public void Hide()
        {
            // ResetAll leaves _reseted set, so the next step enqueued after hiding interrupts
            // whatever is running.
            Stop();
            ResetAll();
            ResetSpeech(true);
            ResetThoughts(true);
            DogAnimation.ClearState();
        }

        public BaseFlyBonusView CreateFlyHeap(bool isHardCurrency, int amount)
        {
            FlyHeapView flyHeap = _flyHeapViewFactory.Create();
            // Bonus size is a rounded fraction of screen width: on a 1080-pixel-wide screen hard
            // currency gives 270 and soft currency gives 162.
            int bonusSize = (int)System.Math.Round(Screen.width * (isHardCurrency ? 0.25 : 0.15));
            flyHeap.Initialize(isHardCurrency, amount, Camera.main.WorldToScreenPoint(transform.position), bonusSize);
            return flyHeap;
        }

        public bool IsSpeakingNow()
        {
            return _speech != null;
        }

        public bool IsBusyNow()
        {
            // Busy while anything is queued, a bubble slot is filled, or the body state is
            // anything other than IdleState, MovingState included.
            return _queue.Count > 0 || _speech != null || !(_state is IdleState);
        }

        public Vector3 GetSpeechPoint()
        {
            // The speech_pivot bone position is in skeleton space, so it is carried into world
            // space through the SkeletonAnimation transform, which also picks up the parent's flip
            // applied in Update.
            return _dogTransform.TransformPoint(new Vector3(_speechBone.WorldX, _speechBone.WorldY, 0));
        }

        public void TryRandomWalk()
        {
            Vector2? walkablePosition = _worldView.GetWalkablePosition();
            if (!walkablePosition.HasValue)
            {
                return;
            }
            
            Walk(walkablePosition.Value);
        }

        public void TryWalk(Vector2 position)
        {
            // Refused while steps are queued or while a body animation other than idle or walking
            // plays, so scripted sequences are not cut short.
            if (_queue.Count > 0 || !(_state is IdleState || _state is MovingState))
            {
                return;
            }
            
            Walk(position);
        }

        public void Walk(Vector2 position)
        {
            // From a standstill a fresh IdleState is set first, which also stops this behaviour's
            // coroutines so a pending callback from the old state cannot fire. Update switches to
            // MovingState once velocity appears.
            if (IsStopped)
            {
                SetState(new IdleState(IsHungry));
            }

            _aiPath.canMove = true;
            _seeker.StartPath(transform.position, position);
            PetWalked();
        }
        
        public void Stop()
        {
            // Teleporting to the current position clears the path, and with canMove off Update
            // sees the low velocity, sets IsStopped and so exits MovingState.
            _aiPath.Teleport(transform.position, true);
            _aiPath.canMove = false;
        }

        public void Play(string animationName, int repeat = 1, float timeScale = 1)
        {
            AddQueue(new AnimationState(animationName, repeat, timeScale));
        }

        public void PlayByTime(string animationName, float time)
        {
            AddQueue(new AnimationTimeState(animationName, time));
        }

        public void WaitSpeech(bool withSmile)
        {
            // withSmile is inverted into the state's IsHungry argument, so true waits with the
            // idle loop and false waits with the hungry loop.
            AddQueue(new WaitSpeechState(!withSmile));
        }

        public void Say(string message, float duration = 3, float delay = 0)
        {
            if (!DogSpeech.Initialized)
            {
                DogSpeech.Initialize(this);
            }

            AddQueue(new SpeechState(message, duration, delay));
        }

        public void Think(Sprite sprite, float duration = 3, float delay = 0)
        {
            if (!DogThoughts.Initialized)
            {
                DogThoughts.Initialize(this);
            }

            AddQueue(new ThoughtsState(sprite, duration, delay));
        }

        public void NextState()
        {
            _reseted = false;
            // Only a "State" entry at the head is taken; if a speech leads, the body idles one
            // more cycle while NextSpeech starts that speech. For example, a queue of [speech,
            // wait] yields IdleState plus the speech now, and the wait on the next transition.
            if (_queue.Count > 0 && _queue.Peek().Type == "State")
            {
                SetState(_queue.Dequeue());
            }
            else
            {
                SetState(new IdleState(IsHungry));
            }
            
            NextSpeech();
            
            if (!IsBusyNow())
            {
                ReadyToNewScene();
            }
        }

        /// <summary>
        /// At most one speech is taken per transition, so consecutive Say calls show one bubble per
        /// state change.
        /// </summary>
        public void NextSpeech()
        {
            if (_queue.Count > 0 && _queue.Peek().Type == "Speech")
            {
                SetSpeech(_queue.Dequeue());
            }
        }

        private void HideSpeech(bool force = false)
        {
            if (!DogSpeech.Initialized)
            {
                DogSpeech.Initialize(this);
            }

            DogSpeech.HideSpeech(force);
            _speech = null;
        }

        public void ResetSpeech(bool force = false)
        {
            HideSpeech(force);
            // A WaitSpeechState only ends when the bubble does, so closing the speech also exits
            // it and advances the queue.
            if (_state is WaitSpeechState)
            {
                _state.Exit(this);
            }
        }

        private void HideThoughts(bool force = false)
        {
            if (!DogThoughts.Initialized)
            {
                DogThoughts.Initialize(this);
            }

            DogThoughts.HideThoughts(force);
            // Thoughts share the _speech slot with spoken lines because ThoughtsState is typed
            // "Speech", so hiding either one clears the slot.
            _speech = null;
        }

        public void ResetThoughts(bool force = false)
        {
            HideThoughts(force);
            if (_state is WaitSpeechState)
            {
                _state.Exit(this);
            }
        }

        public void ResetAll()
        {
            ResetQueue();
            _reseted = true;
        }

        public void PlayAnimation(string animationName, System.Action onComplete)
        {
            StartCoroutine(PlayAnimationCoroutine(animationName, onComplete));
        }

        public void PlayAnimationLoop(string animationName)
        {
            DogAnimation.state.SetAnimation(0, animationName, true);
        }

        public void PlayAnimationTime(string animationName, float time, System.Action onComplete)
        {
            DogAnimation.state.SetAnimation(0, animationName, true);
            StartCoroutine(TimeoutCoroutine(time, onComplete));
        }

        private void AddQueue(IState state)
        {
            _queue.Enqueue(state);
            // The first step queued after ResetAll cuts off the current activity. A walk is
            // stopped, which ends MovingState through Update, and any other state is exited
            // directly. Both paths reach NextState, which picks up this newly queued step.
            if (_reseted)
            {
                _reseted = false;
                if (_state is MovingState)
                {
                    Stop();
                }
                else
                {
                    Interrupt();
                }
            }
        }

        private void ResetQueue()
        {
            _queue.Clear();
        }

        private void Interrupt()
        {
            if (IsSpeakingNow())
            {
                HideSpeech(true);
                HideThoughts(true);
            }

            if (_state != null)
            {
                _state.Exit(this);
            }
        }

        private void SetState(IState state)
        {
            // Stopping coroutines cancels the previous state's pending animation or timeout
            // callback, so an old state cannot call Exit and advance the queue a second time.
            // Timers on the bubble views run on their own components and are not affected.
            StopAllCoroutines();
            _state = state;
            _state.Enter(this);
        }

        private void SetSpeech(IState state)
        {
            if (IsSpeakingNow())
            {
                HideSpeech();
                HideThoughts();
            }

            _speech = state;
            _speech.Enter(this);
        }
        
        private IEnumerator PlayAnimationCoroutine(string animationName, System.Action onComplete)
        {
            TrackEntry track = DogAnimation.state.SetAnimation(0, animationName, false);
            yield return new WaitForSpineAnimationComplete(track);
            onComplete();
        }

        private IEnumerator TimeoutCoroutine(float time, System.Action onComplete)
        {
            yield return new WaitForSeconds(time);
            onComplete();
        }

        private void Update()
        {
            // IsStopped follows the path follower's speed against a 0.01 threshold in both
            // directions, which starts and ends MovingState.
            if (IsStopped && _aiPath.velocity.magnitude > 0.01f)
            {
                IsStopped = false;
            }

            if (!IsStopped && _aiPath.velocity.magnitude < 0.01f)
            {
                IsStopped = true;
            }

            if (!IsStopped)
            {
                // The pet is mirrored through its x scale. Positive scale is kept while moving
                // left and negative while moving right, and the sign flips whenever velocity and
                // scale disagree.
                if (_aiPath.velocity.x > 0 && transform.localScale.x > 0 || _aiPath.velocity.x < 0 && transform.localScale.x < 0)
                {
                    transform.localScale = new Vector2(-1f * transform.localScale.x, transform.localScale.y);
                }

                _viewRenderer.sortingOrder = Mathf.RoundToInt(-1f * transform.position.y * 100);
            }
        }
    }
}
