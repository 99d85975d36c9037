/*
 * Takes over a given object at its position, pulses its scale, then either flies it along a Bezier
 * curve to a target and shrinks it away, or, with no target, floats it up while it grows and
 * fades. Initialize must run first: it reparents the object, moves this view to where the object
 * was, and stores the scale for the flight. In both cases the completion callback runs once and
 * the view disposes itself; the required CanvasGroup is used for the fades.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(CanvasGroup))]
    public class FlyObjectView : BaseFlyBonusView
    {
        public class Factory : PlaceholderFactory<FlyObjectView>
        {}

        [SerializeField] private GameObject _shine;

        private List<CurrencyBonusView> _items;

        private Vector3 _startPosition;
        
        private float _targetScale;
        
        public void Initialize(GameObject flyingObject, bool withShine, float targetScale)
        {
            // The start is read before reparenting so that this view can take the object's place.
            _startPosition = flyingObject.transform.position;
            flyingObject.transform.SetParent(transform);
            flyingObject.transform.position = Vector2.zero;
            transform.position = _startPosition;
            // The view reaches _targetScale during the flight, before the final shrink to 1% of
            // it.
            _targetScale = targetScale;
            _shine.SetActive(withShine);
        }

        private Vector2 GetScale()
        {
            var scale = transform.localScale;
            return new Vector2(1 / scale.x, 1 / scale.y);
        }

        protected override void Animate()
        {
            StartCoroutine(AnimateCoroutine());
        }

        private IEnumerator AnimateCoroutine()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            
            // A 0.4 s pulse, up to 1.7 in 0.2 s and back to 1 in the next 0.2 s, before any
            // movement.
            var sequence = DOTween.Sequence();
            // compress 
            sequence.Insert(0, transform.DOScale(1.7f, 0.2f).SetEase(Ease.OutSine));
            // uncompress 
            sequence.Insert(0.2f, transform.DOScale(1f, 0.2f).SetEase(Ease.InSine));
            
            yield return sequence.WaitForCompletion();
            
            // With no target there is no flight; the view instead drifts up and fades out.
            if (_targetTransform != null)
            {
                // The two control points lie 30%/20% and 70%/80% of the way from _startPosition to
                // the target in x/y.
                Vector3[] waypoints = new[]
                {
                    transform.position,
                    new Vector3(
                        _startPosition.x + (_targetTransform.position.x + _targetOffset.x - _startPosition.x) * 0.3f,
                        _startPosition.y + (_targetTransform.position.y + _targetOffset.y - _startPosition.y) * 0.2f
                    ),
                    new Vector3(
                        _startPosition.x + (_targetTransform.position.x + _targetOffset.x - _startPosition.x) * 0.7f,
                        _startPosition.y + (_targetTransform.position.y + _targetOffset.y - _startPosition.y) * 0.8f
                    )
                };

                var flySequence = DOTween.Sequence();
                // Scale goes to _targetScale over 0.8 s and from 1 s drops to 30% of it in 0.2 s,
                // so the curve spans the full 1.2 s.
                flySequence.Insert(0, transform.DOScale(_targetScale, 0.8f)
                    .SetEase(Ease.OutSine));
                flySequence.Insert(1, transform.DOScale(_targetScale * 0.3f, 0.2f)
                    .SetEase(Ease.InSine));
                
                flySequence.OnUpdate(() =>
                {
                    transform.position = Utils.Bezier(flySequence.ElapsedPercentage(), 
                        waypoints[0], waypoints[1], waypoints[2], _targetTransform.position + _targetOffset);
                });
                
                yield return flySequence.WaitForCompletion();

                sequence = DOTween.Sequence();
                //shrink & disappear
                sequence.Insert(0, transform.DOScale(_targetScale* 0.01f, 0.2f));
                // The fade starts halfway through the 0.2 s shrink.
                sequence.Insert(0.1f, canvasGroup.DOFade(0f, 0.1f));
                yield return sequence.WaitForCompletion();
            }
            else
            {
                sequence = DOTween.Sequence();
                sequence.Insert(0, transform.DOLocalMoveY(transform.position.y + Screen.height * 0.03f, 0.7f)
                    .SetEase(Ease.InSine));
                // Grows to 1.5 times the parent-compensating scale from GetScale while it fades
                // from 0.2 s to 0.7 s.
                sequence.Insert(0.1f, transform.DOScale(GetScale() * 1.5f, 0.6f));
                sequence.Insert(0.2f, canvasGroup.DOFade(0f, 0.5f));

                yield return sequence.WaitForCompletion();
            }

            // Cleared after the call so the callback runs only once.
            if (_onComplete != null)
            {
                _onComplete();
                _onComplete = null;
            }

            Dispose();
        }
    }
}
