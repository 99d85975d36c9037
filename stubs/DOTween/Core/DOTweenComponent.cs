// Stands in for DOTween's hidden DOTweenComponent: the MonoBehaviour that owns the tween wait coroutines.
namespace DG.Tweening.Core
{
    using UnityEngine;

    internal sealed class DOTweenComponent : MonoBehaviour
    {
    }
}
