// Stand-in for libraries the game only names in `using` lines (SimpleJSON, PN, UnityEngine.UI,
// UnityEngine.EventSystems): a plain stand-in. Each namespace only has to exist, so each holds one
// internal placeholder type and nothing else.
namespace SimpleJSON
{
    internal static class NamespacePlaceholder { }
}

namespace PN
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.UI
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.EventSystems
{
    internal static class NamespacePlaceholder { }
}
