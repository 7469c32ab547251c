// Stand-in for the SimpleJSON library's namespace: NewUnlockItem.cs imports it and uses nothing from it, so
// only the namespace exists.
namespace SimpleJSON
{
    internal static class NamespaceMarker { }
}
