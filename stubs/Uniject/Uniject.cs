// Stand-in for Uniject (Unibill's injection library): src only imports its namespace (EasySetting.cs:7), so
// it holds one internal type that makes the namespace exist.
namespace Uniject
{
    internal static class NamespaceMarker { }
}
