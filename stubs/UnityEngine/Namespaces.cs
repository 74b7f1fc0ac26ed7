// Part of the Unity engine stand-in: namespaces the game names in `using` lines but whose types it does not use.
namespace UnityEngine.UI
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngineInternal
{
    internal static class NamespacePlaceholder { }
}
