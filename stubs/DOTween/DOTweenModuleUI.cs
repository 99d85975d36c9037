// Stands in for DOTween's UI module (DG.Tweening): DOFade on CanvasGroup and Graphic, DOPivotY, Slider.DOValue.
namespace DG.Tweening
{
    using DG.Tweening.Core;
    using UnityEngine;
    using UnityEngine.UI;

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.alpha, v => target.alpha = v, endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; },
                endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }

        public static Tweener DOPivotY(this RectTransform target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.pivot.y, v => { Vector2 p = target.pivot; p.y = v; target.pivot = p; },
                endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }

        /// <summary>
        /// DOTween's Slider.DOValue can snap values to whole numbers; this stub has no snapping
        /// argument and always sets unrounded values.
        /// </summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.value, v => target.value = v, endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }
    }
}
