// Stands in for DOTween's TweenSettingsExtensions (DG.Tweening): the chained settings and callbacks.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// A null or inactive tween is still changed here, or throws if null, while DOTween returns
        /// it untouched; the same holds for every setter in this stub.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>The current value becomes the end; the target jumps to the given value now.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }

        private static T Set<T>(T t, System.Action set) where T : Tween
        {
            set();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, () => t.onComplete = action);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => Set(t, () => t.onUpdate = action);

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween => Set(t, () => t.onKill = action);

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween => Set(t, () => t.onRewind = action);
    }
}
