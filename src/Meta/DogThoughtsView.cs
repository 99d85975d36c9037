/*
 * Shows a thought-bubble sprite that follows a pet, in two timed phases: a delay timer, then a
 * shown phase whose timer asks the thoughts state to exit. Initialize must run before any hide or
 * show, since the animator and the followed pet are set there. While shown, LateUpdate moves the
 * bubble to the pet's speech point each frame, after the pet has moved.
 */
using System.Collections;
using UnityEngine;

namespace ObroMex.Meta
{
    public class DogThoughtsView : View
    {
        [SerializeField]
        private SpriteRenderer _image;

        private PetView _dog;
        private bool _isShow;
        private Coroutine _coroutine;
        private Animator _animator;

        public bool Initialized { get; private set; }

        public void Initialize(PetView dog)
        {
            _isShow = false;
            _dog = dog;
            _animator = GetComponent<Animator>();
            Initialized = true;
        }

        private void LateUpdate()
        {
            if (!_isShow)
            {
                return;
            }

            transform.position = _dog.GetSpeechPoint();
        }

        private IEnumerator TimeoutRoutine(float timeout, System.Action onComplete)
        {
            yield return new WaitForSeconds(timeout);
            onComplete();
        }

        public void StartShowThoughts(ThoughtsState thoughtsState)
        {
            // Only the latest timer is kept in _coroutine, so HideThoughts can cancel whichever
            // phase, delay or display, is pending.
            _coroutine = StartCoroutine(TimeoutRoutine(thoughtsState.Delay, () => ShowThoughts(thoughtsState)));
        }

        public void HideThoughts(bool force)
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            _coroutine = null;
            _isShow = false;
            _animator.SetBool("Shown", false);
            
            if (force)
            {
                // A forced hide also parks the bubble at (-20, 0, 0) without waiting for the
                // animator's hide.
                transform.position = new Vector3(-20, 0, 0);
            }
        }

        private void ShowThoughts(ThoughtsState thoughtsState)
        {
            _image.sprite = thoughtsState.Sprite;
            _isShow = true;
            _animator.SetBool("Shown", true);
            _coroutine = StartCoroutine(TimeoutRoutine(thoughtsState.Duration, () => thoughtsState.Exit(_dog)));
        }
    }
}
