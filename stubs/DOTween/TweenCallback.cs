// Stands in for DOTween's TweenCallback delegate (DG.Tweening).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
