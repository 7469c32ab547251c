// Stand-in for the HighlightingSystem plugin: src only imports its namespace (CarParkGameRule.cs:12), so it
// holds one internal type that makes the namespace exist.
namespace HighlightingSystem
{
    internal static class NamespaceMarker { }
}
