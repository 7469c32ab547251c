// Stand-in for the Unity Ads namespace (UnityEngine.Advertisements): SDKManager.cs imports it and uses
// nothing from it, so only the namespace exists.
namespace UnityEngine.Advertisements
{
    internal static class NamespaceMarker { }
}
