// Stands in for DOTween's ShortcutExtensions (DG.Tweening): the DO... shortcuts on Transform.
namespace DG.Tweening
{
    using System.Collections.Generic;
    using DG.Tweening.Core;
    using UnityEngine;

    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here. In DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(() => target.position, v => target.position = v, endValue, duration, Lerps.V3, Lerps.AddV3, target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Lerps.V3, Lerps.AddV3, target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerps.V3, Lerps.AddV3, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerps.Euler, Lerps.AddV3, target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerps.Euler, Lerps.AddV3, target);
        }

        /// <summary>Moves along a Catmull-Rom curve through the waypoints, starting from the current position.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            // pathType is ignored, so PathType.Linear curves here too, whereas DOTween moves along
            // straight segments for it.
            return PathTween(target, () => target.position, v => target.position = v, path, duration);
        }

        /// <summary>
        /// pathMode and resolution are ignored here. In DOTween they set the path's orientation
        /// mode and how finely curved segments are sampled.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType,
            PathMode pathMode, int resolution = 10)
        {
            return PathTween(target, () => target.localPosition, v => target.localPosition = v, path, duration);
        }

        /// <summary>Tweens one axis (0 x, 1 y) of a vector, leaving the others as they are.</summary>
        private static Tweener Axis(Transform target, System.Func<Vector3> get, System.Action<Vector3> set, int axis, float endValue, float duration)
        {
            return new ValueTweener<float>(
                () => axis == 0 ? get().x : get().y,
                v =>
                {
                    Vector3 p = get();
                    if (axis == 0)
                    {
                        p.x = v;
                    }
                    else
                    {
                        p.y = v;
                    }
                    set(p);
                },
                endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }

        private static Tweener PathTween(Transform target, System.Func<Vector3> get, System.Action<Vector3> set, Vector3[] waypoints,
            float duration)
        {
            Vector3[] points = null;
            return new ValueTweener<float>(
                () =>
                {
                    var list = new List<Vector3> { get() };
                    list.AddRange(waypoints);
                    points = list.ToArray();
                    return 0f;
                },
                p => set(PathPoint(points, p)),
                1f, duration, Lerps.Float, Lerps.AddFloat, target);
        }

        private static Vector3 PathPoint(Vector3[] points, float p)
        {
            int segments = points.Length - 1;
            if (segments == 0 || p <= 0f)
            {
                return points[0];
            }
            if (p >= 1f)
            {
                return points[segments];
            }
            // Each segment gets an equal share of the progress whatever its length, so speed
            // changes between segments. DOTween spreads the movement over the path's length
            // instead, giving a constant speed.
            float s = p * segments;
            int i = (int)s;
            float t = s - i;
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p0 = i > 0 ? points[i - 1] : p1;
            Vector3 p3 = i + 2 <= segments ? points[i + 2] : p2;
            float t2 = t * t;
            float t3 = t2 * t;
            return new Vector3(
                CatmullRom(p0.x, p1.x, p2.x, p3.x, t, t2, t3),
                CatmullRom(p0.y, p1.y, p2.y, p3.y, t, t2, t3),
                CatmullRom(p0.z, p1.z, p2.z, p3.z, t, t2, t3));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float t, float t2, float t3)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
