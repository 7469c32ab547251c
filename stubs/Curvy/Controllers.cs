// Stand-in for Curvy's controllers namespace (FluffyUnderware.Curvy.Controllers): src only imports it
// (CarParkGameRule.cs:9) and uses no controller, so it holds one internal type that makes the namespace exist.
namespace FluffyUnderware.Curvy.Controllers
{
    internal static class NamespaceMarker { }
}
