// Stands in for DOTween's Tweener (DG.Tweening): a tween of one value from a start to an end.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener()
            : base(Ease.OutQuad)
        {
        }

        /// <summary>Turns a TO tween into a FROM tween and sends the target to the start at once.</summary>
        internal abstract void MakeFrom();
    }
}
