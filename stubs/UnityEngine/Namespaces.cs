// Stand-in for Unity namespaces the game only imports (nothing from them is used); an internal marker makes each exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}
