// Stands in for DOTween's enums (DG.Tweening): Ease, LoopType, PathType, PathMode, LogBehaviour, with the values the game uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        OutExpo,
        InBack,
        OutBack,
        OutBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum PathType
    {
        CatmullRom,
    }

    public enum PathMode
    {
        Full3D,
    }

    public enum LogBehaviour
    {
        ErrorsOnly,
    }
}
