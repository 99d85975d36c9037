// Stands in for DOTween's TweenerCore (internal here): tweens a value of type T through a getter and a setter.
namespace DG.Tweening.Core
{
    using System;

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _add;
        private T _startValue;
        private T _endValue;
        private bool _started;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, UnityEngine.Object target)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            _add = add;
            this.duration = duration > 0f ? duration : 0f;
            this.target = target;
            TweenManager.Add(this);
        }

        private void Startup()
        {
            _started = true;
            if (!TryGet(out _startValue))
            {
                return;
            }
            if (isRelative)
            {
                _endValue = _add(_startValue, _endValue);
            }
        }

        internal override void MakeFrom()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            T current;
            if (!TryGet(out current))
            {
                return;
            }
            _startValue = isRelative ? _add(current, _endValue) : _endValue;
            _endValue = current;
            Set(_startValue);
        }

        internal override void RenderContent(float from, float to, bool forward, bool fire)
        {
            if (!_started)
            {
                Startup();
            }
            float e = duration > 0f ? Eases.Evaluate(ease, to / duration) : (forward ? 1f : 0f);
            if (duration > 0f && to >= duration)
            {
                e = 1f;
            }
            else if (to <= 0f && duration > 0f)
            {
                e = 0f;
            }
            Set(e == 1f ? _endValue : e == 0f ? _startValue : _lerp(_startValue, _endValue, e));
        }

        private bool TryGet(out T value)
        {
            value = default(T);
            if (IsTargetGone)
            {
                targetLost = true;
                return false;
            }
            try
            {
                value = _getter();
                return true;
            }
            catch (Exception e)
            {
                targetLost = true;
                UnityEngine.Debug.LogWarning("DOTween: a tween's target could not be read and the tween stops: " + e.Message);
                return false;
            }
        }

        private void Set(T value)
        {
            if (IsTargetGone)
            {
                targetLost = true;
                return;
            }
            try
            {
                _setter(value);
            }
            catch (Exception e)
            {
                targetLost = true;
                UnityEngine.Debug.LogWarning("DOTween: a tween's target could not be set and the tween stops: " + e.Message);
            }
        }
    }
}
