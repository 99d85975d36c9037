/*
 * Flies a beauty icon from a screen point to the target along a Bezier curve while spinning it,
 * with the emitter of a particle system following it in world space. Initialize must set the start
 * point before the animation runs. After the flight the icon shrinks, the completion callback runs
 * once, and the view disposes itself five seconds later.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace ObroMex.Meta
{
    public class FlyBeautyView : BaseFlyBonusView
    {
        [SerializeField] private ParticleSystem _particleSystem;
        [SerializeField] private UnityEngine.UI.Image _beautyIcon;

        private Vector3 _startPosition;

        public void Initialize(Vector3 startPosition)
        {
            _startPosition = startPosition;
        }

        protected override void Animate()
        {
            StartCoroutine(AnimateCoroutine());
        }

        private IEnumerator AnimateCoroutine()
        {
            // initialize positions of components
            var mainCamera = Camera.main;
            _beautyIcon.transform.position = _startPosition;
            // The icon uses the screen point directly, while the particle system needs it
            // converted to world space through the main camera.
            _particleSystem.transform.position = mainCamera.ScreenToWorldPoint(_startPosition);

            // moving towards target
            var particleSystemShape = _particleSystem.shape;
            // Bezier control points: the start, 20% of screen height above it, then 10% of screen
            // width left at that height; on a 1080×1920 screen from (500, 300) they are (500, 684)
            // and (392, 684).
            Vector3[] waypoints = new[]
            {
                _startPosition,
                _startPosition + new Vector3(0, Screen.height * 0.2f),
                _startPosition + new Vector3(-Screen.width * 0.1f, Screen.height * 0.2f),
            };

            yield return new WaitForSeconds(0.4f);
            
            var sequence = DOTween.Sequence();
            sequence.Insert(0,
                _beautyIcon.transform.DOLocalRotate(new Vector3(0, 0, 170f), 0.9f).SetEase(Ease.Linear));
            // Two linear 0.9 s turns make the sequence 1.8 s long, and that length sets how fast
            // ElapsedPercentage moves the icon along the curve.
            sequence.Insert(0.9f,
                _beautyIcon.transform.DOLocalRotate(new Vector3(0, 0, 340f), 0.9f).SetEase(Ease.Linear));
            
            sequence.OnUpdate(() =>
            {
                _beautyIcon.transform.position = Utils.Bezier(sequence.ElapsedPercentage(), 
                    waypoints[0], waypoints[1], waypoints[2], _targetTransform.position + _targetOffset);
                // The shape position is relative to the particle system, so the icon's world point
                // minus the system's own position moves the emitter onto the icon.
                particleSystemShape.position =
                    mainCamera.ScreenToWorldPoint(_beautyIcon.transform.position) -
                    _particleSystem.transform.position;
            });
            yield return sequence.WaitForCompletion();

            _beautyIcon.transform.DOScale(0.01f, 0.1f);
            
            // Cleared after the call so the callback runs only once.
            if (_onComplete != null)
            {
                _onComplete();
                _onComplete = null;
            }
            
            // Disposal comes 5 s after the callback, so the particle system keeps running for that
            // long.
            yield return new WaitForSeconds(5f);
            Dispose();
        }
    }
}
