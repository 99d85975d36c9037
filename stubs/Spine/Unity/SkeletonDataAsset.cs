// Stands in for spine-unity's SkeletonDataAsset (Spine.Unity): an asset reference only, no data is loaded.
namespace Spine.Unity
{
    using UnityEngine;

    public class SkeletonDataAsset : ScriptableObject
    {
    }
}
