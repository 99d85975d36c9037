/*
 * Shows a pet's speech bubble after a delay and keeps it at the pet's speech point while shown.
 * After the message's duration it hands control back to the speech state through its Exit call.
 * Both waits run through one stored coroutine, so HideSpeech can cancel either.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class DogSpeechView : View
    {
        [SerializeField]
        private Text _textLabel;

        private PetView _dog;

        private bool _isShow;

        private Coroutine _coroutine;

        private Animator _animator;

        public bool Initialized
        { get; private set; }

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

        private IEnumerator TimeoutRoutine(float timeout, Action onComplete)
        {
            yield return new WaitForSeconds(timeout);

            onComplete();
        }

        public void StartShowSpeech(SpeechState speechState)
        {
            _coroutine = StartCoroutine(TimeoutRoutine(speechState.Delay, () => { ShowSpeech(speechState); }));
        }

        /// <summary>
        /// Stopping the stored routine cancels a pending show or a pending Exit, so a hidden speech
        /// does not reach Exit. Forcing also moves the bubble at once to x = -2000 rather than
        /// leaving it where the closing animation plays.
        /// </summary>
        public void HideSpeech(bool force)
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
                transform.position = new Vector3(-2000, 0, 0);
            }
        }

        private void ShowSpeech(SpeechState speechState)
        {
            _textLabel.text = speechState.Message;

            _isShow = true;

            _animator.SetBool("Shown", true);

            // Replaces the delay routine's handle with the duration routine's, so _coroutine
            // refers to the pending Exit wait from here on.
            _coroutine = StartCoroutine(TimeoutRoutine(speechState.Duration, () =>
            {
                speechState.Exit(_dog);
            }));
        }
    }
}
