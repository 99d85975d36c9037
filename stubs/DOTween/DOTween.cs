// Stands in for DOTween's static DOTween class (DG.Tweening): Init, Sequence and the generic To.
namespace DG.Tweening
{
    using System;
    using DG.Tweening.Core;
    using UnityEngine;

    public static class DOTween
    {
        /// <summary>
        /// Does nothing here, so the recycling, safe-mode and log settings are ignored, whereas
        /// DOTween's Init applies them.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static DG.Tweening.Sequence Sequence()
        {
            return new DG.Tweening.Sequence();
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, Lerps.Float, Lerps.AddFloat, null);
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerps.V3, Lerps.AddV3, null);
        }
    }
}
