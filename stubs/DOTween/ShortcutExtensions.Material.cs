// Stands in for DOTween's ShortcutExtensions (DG.Tweening): DOFade on a Material's colour.
namespace DG.Tweening
{
    using DG.Tweening.Core;
    using UnityEngine;

    public static partial class ShortcutExtensions
    {
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return new ValueTweener<float>(() => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; },
                endValue, duration, Lerps.Float, Lerps.AddFloat, target);
        }
    }
}
