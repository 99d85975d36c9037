/*
 * Plays a particle trail from this UI element toward a screen position. A marker transform moves
 * along a curved path, and each frame the particle emitter's shape is moved to follow it. When the
 * path ends, emission stops and the callback runs. The object destroys itself and the particle
 * system after a delay, letting live particles finish. Transform positions are treated as screen
 * points when converted to world space.
 */
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;


namespace ObroMex.Match3 {
    public class SunParticlesView : View, IDisposable {
        [SerializeField]
        private RectTransform _mainParticleTransform;
        [SerializeField]
        private ParticleSystem _particleSystemPrefab;

        /// <summary>
        /// Cached in Awake; this object needs a RectTransform, since GetComponent returns null
        /// otherwise.
        /// </summary>
        private RectTransform _rectTransform;
        /// <summary>
        /// Created per emission from the prefab as a separate object, so Dispose must destroy it
        /// separately.
        /// </summary>
        private ParticleSystem _particleSystem;

        /// <summary>
        /// Seconds between the callback and destruction, giving emitted particles time to fade.
        /// </summary>
        [SerializeField]
        private float _particlesDestroyTimeout = 2f;

        private void Awake () {
            _rectTransform = GetComponent<RectTransform> ();
        }

        private IEnumerator EmitRoutine (Vector3 targetPosition, Action onComplete) {
            var mainCamera = Camera.main;

            _mainParticleTransform.position = targetPosition;

            _particleSystem = Instantiate (_particleSystemPrefab);
            _particleSystem.transform.position = mainCamera.ScreenToWorldPoint (_rectTransform.position);

            // ShapeModule is a handle to the system, so writes through this copy still reach the
            // emitter.
            var particleSystemShape = _particleSystem.shape;

            // The path bends through a point offset by (50, 250) from the marker's start, then
            // ends at the parent's local origin.
            var waypoints = new [] {
                _mainParticleTransform.localPosition + new Vector3 (50f, 250f),
                Vector3.zero
            };

            var sequence = DOTween.Sequence ();

            sequence.Insert (0f, _mainParticleTransform.DOLocalPath (waypoints, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10));
            sequence.SetEase (Ease.InSine);
            sequence.OnUpdate (
                () => {
                    var mainParticleWorldPosition = mainCamera.ScreenToWorldPoint (_mainParticleTransform.transform.position);
                    // The shape position is local to the system, hence the subtraction of the
                    // system's own position.
                    particleSystemShape.position = mainParticleWorldPosition - _particleSystem.transform.position;
                }
            );

            yield return sequence.WaitForCompletion ();

            _mainParticleTransform.gameObject.SetActive (false);

            _particleSystem.Stop ();

            // Called before the destroy delay, so callers can continue while the trail fades.
            onComplete ();

            yield return new WaitForSeconds (_particlesDestroyTimeout);

            Dispose ();
        }

        public void Emit (Vector3 targetPosition, Action onComplete) {
            StartCoroutine (EmitRoutine (targetPosition, onComplete));
        }

        #region IDisposable

        public void Dispose () {
            Destroy (gameObject);

            if (_particleSystem != null) {
                Destroy (_particleSystem.gameObject);
            }
        }

        #endregion

        public class Factory : PlaceholderFactory<SunParticlesView> {}
    }
}
