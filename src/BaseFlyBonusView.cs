/*
 * Base for a view that flies toward a target. StartFly stores the target, the offset and the
 * completion callback, then runs the overridable Animate. Dispose invokes the stored callback and
 * destroys the object.
 */
namespace ObroMex
{
    using System;
    using UnityEngine;

    public class BaseFlyBonusView : View, IDisposable
    {
        protected Transform _targetTransform;
        protected Vector3 _targetOffset;
        protected Action _onComplete;

        public void StartFly(Transform targetTransform, Vector3 targetOffset, Action onComplete)
        {
            _targetTransform = targetTransform;
            _targetOffset = targetOffset;
            _onComplete = onComplete;
            Animate();
        }

        protected virtual void Animate()
        {
        }

        public void Dispose()
        {
            _onComplete?.Invoke();
            Destroy(gameObject);
        }
    }
}
