using System;
using System.Collections;

using DG.Tweening;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    /// <summary>
    /// Base implementation of element view. 
    /// Derive all views of elements from BaseElementView
    /// </summary>
    public abstract class BaseElementView : View, IDisposable
    {
        /// <summary>
        /// Zenject factory that builds a view for a given IElement; the binding decides which
        /// concrete view is created.
        /// </summary>
        public class Factory : PlaceholderFactory<IElement, BaseElementView>
        {
        }

        private const string ClickSoundId = "chips_click_select";
        private const string FallSoundId = "chips_falling";

        /// <summary>
        /// Shared by every element view, so landings within 0.17 seconds of each other play one
        /// fall sound instead of a burst.
        /// </summary>
        private static TimeLock _fallSoundLock = new TimeLock(0.17f);

        [Header("Links")]
        [SerializeField]
        protected Transform _bodyTransform = null;

        /// <summary>
        /// Object mass
        /// </summary>
        [Header("Physics")]
        [SerializeField]
        private float _mass = 1f;

        /// <summary>
        /// Spring stiffness for spring model reaction on elimination 
        /// </summary>
        [SerializeField]
        private float _springStiffness = 500;

        /// <summary>
        /// Spring damping for spring model reaction on elimination 
        /// </summary>
        [SerializeField]
        private float _springDamping = 30;

        /// <summary>
        /// Detect is decorated or not
        /// </summary>
        public bool Decorated { get; set; } = false;

        /// <summary>
        /// Body speed
        /// </summary>
        private Vector3 _bodyVelocity = Vector3.zero;

        [Inject]
        protected GameSettings GameSettings = null;

        private bool _moving;
        private float _velocity;

        [Inject]
        private IAudioPlayer _audioPlayer = null;

        /// <summary>
        /// Gets or sets sprite alpha
        /// </summary>
        public abstract float Alpha { get; set; }

        /// <summary>
        /// Gets or sets order in layer
        /// </summary>
        public abstract int Layer { get; set; }

        /// <summary>
        /// Add impulse to body spring model
        /// </summary>
        /// <param name="impulse">Impulse</param>
        public void AddImpulse(Vector3 impulse)
        {
            // Impulse is divided by mass, so a heavier body gets a smaller velocity change; with
            // mass 1 the impulse is added as is.
            _bodyVelocity += impulse / _mass;
        }

        private void PlayFallSound()
        {
            if (_fallSoundLock.Signal())
                _audioPlayer.Play(FallSoundId, false);
        }

        /// <summary>
        /// Move element
        /// </summary>
        private IEnumerator MoveToPointWithAccelerationRoutine(Vector2 point, Action onComplete)
        {
            // While true, FixedUpdate leaves _velocity alone, so the fall keeps its speed instead
            // of being halved each step.
            _moving = true;

            // Keeps the current z so only x and y move and the sorting depth is not changed.
            var target = new Vector3(point.x, point.y, transform.localPosition.z);
            var remainingDistance = transform.localPosition - target;
            var sqrRemainingDistance = remainingDistance.sqrMagnitude;
            var wait = new WaitForFixedUpdate();

            // Compares squared distance against float.Epsilon, so the loop ends only once
            // MoveTowards lands exactly on the target.
            while (sqrRemainingDistance > float.Epsilon)
            {
                // Speed grows by mass * Gravity per second, capped at MaxVelocity; e.g. mass 1,
                // Gravity 50, step 0.02 adds 1 per step. It starts from whatever _velocity is left
                // over, so a chained fall goes on at speed.
                _velocity = Math.Min(GameSettings.MaxVelocity, _velocity + _mass * GameSettings.Gravity * Time.fixedDeltaTime);
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target,
                        _velocity * Time.fixedDeltaTime);

                remainingDistance = transform.localPosition - target;
                sqrRemainingDistance = remainingDistance.sqrMagnitude;
                // Steps in FixedUpdate time so the fall matches the fixed-step spring in
                // FixedUpdate.
                yield return wait;
            }

            // Snaps to the exact target so float drift cannot leave the piece slightly off its
            // cell.
            transform.localPosition = target;

            _moving = false;
            // onComplete may start another move right away and set _moving back to true; the check
            // below then skips the landing effects so a chained fall does not bounce midway.
            onComplete();

            if (!_moving)
            {
                PlayFallSound();
                // The bounce is downward and scales with landing speed; e.g. _velocity 10, mass 1,
                // BounceCoeff 0.1 gives an impulse of -1 on the spring body.
                AddImpulse(new Vector3(0, -_velocity * _mass * GameSettings.BounceCoeff));
            }
        }

        /// <summary>
        /// Move element
        /// </summary>
        public virtual void MoveToPointWithAcceleration(Vector2 target, Action onComplete)
        {
            StartCoroutine(MoveToPointWithAccelerationRoutine(target, onComplete));
        }

        /// <summary>
        /// Move element with velocity
        /// </summary>
        private IEnumerator MoveToPointWithVelocityRoutine(Vector2 point, float vel, Action onComplete)
        {
            _moving = true;

            var target = new Vector3(point.x, point.y, transform.localPosition.z);
            var remainingDistance = transform.localPosition - target;
            var sqrRemainingDistance = remainingDistance.sqrMagnitude;
            var wait = new WaitForFixedUpdate();

            while (sqrRemainingDistance > float.Epsilon)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target,
                        vel * Time.fixedDeltaTime);
                remainingDistance = transform.localPosition - target;
                sqrRemainingDistance = remainingDistance.sqrMagnitude;
                yield return wait;
            }

            transform.localPosition = target;

            _moving = false;
            onComplete();
        }

        /// <summary>
        /// Move element
        /// </summary>
        public virtual void MoveToPointWithVelocity(Vector2 target, float vel, Action onComplete)
        {
            StartCoroutine(MoveToPointWithVelocityRoutine(target, vel, onComplete));
        }

        /// <summary>
        /// Remove element
        /// </summary>
        /// <param name="onComplete">Callback on visuals end</param>
        public virtual void RemoveElement(Action onComplete)
        {
        }

        /// <summary>
        /// Initialize view
        /// </summary>
        public virtual void Install()
        {
        }

        /// <summary>
        /// Play spawn animation
        /// </summary>
        public virtual void SpawnElement(Action onComplete)
        {
            // The base view has no spawn animation and completes at once so callers waiting on it
            // are not blocked.
            onComplete();
        }

        /// <summary>
        /// Start sun excite animation
        /// </summary>
        public virtual void SunExcite()
        {
        }

        /// <summary>
        /// Cancel sun excite animation
        /// </summary>
        public virtual void CancelSunExcite()
        {
        }

        /// <summary>
        /// Blink animation
        /// </summary>
        public virtual void Blink()
        {
        }

        /// <summary>
        /// Select this element
        /// </summary>
        public virtual void Select()
        {
        }

        /// <summary>
        /// Cancel selection
        /// </summary>
        public virtual void CancelSelection()
        {
        }

        /// <summary>
        /// Touch visuals impact
        /// </summary>
        public virtual void Touch()
        {
            _audioPlayer.Play(ClickSoundId, false);
        }

        /// <summary>
        /// Highlight animation
        /// </summary>
        public virtual void Highlight()
        {
        }

        /// <summary>
        /// Cancel highlight animation
        /// </summary>
        public virtual void CancelHighlight()
        {
        }

        /// <summary>
        /// Damped spring pulling _bodyTransform back to its local origin: force = -stiffness *
        /// offset - damping * velocity, integrated each fixed step. This makes the landing wobble.
        /// </summary>
        private void FixedUpdate()
        {
            var springForce = -_springStiffness * _bodyTransform.localPosition;
            var damping = _springDamping * _bodyVelocity;
            var force = springForce - damping;
            var acceleration = force / _mass;
            _bodyVelocity += acceleration * Time.fixedDeltaTime;
            _bodyTransform.localPosition += _bodyVelocity * Time.fixedDeltaTime;

            // Once not moving, the leftover fall speed halves each fixed step, so a move started
            // soon after begins partly fast and a later one from near zero.
            if (!_moving && _velocity > 0)
                _velocity /= 2;
        }

        /// <summary>
        /// Dispose element view, destroy this element
        /// </summary>
        public virtual void Dispose()
        {
            // Destroys the GameObject; pooled subclasses override this to despawn instead.
            Destroy(gameObject);
        }
    }
}
