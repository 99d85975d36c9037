// Stands in for the DG.Tweening.Plugins.Core.PathCore namespace, which the game imports but whose types it does not use.
namespace DG.Tweening.Plugins.Core.PathCore
{
    internal static class PathCoreNamespace
    {
    }
}
