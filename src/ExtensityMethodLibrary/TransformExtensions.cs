using UnityEngine;

namespace ExtensityMethodLibrary
{
    public static class TransformExtensions
    {
        /// <summary>The hierarchy path of the transform, root first ("Root/Child/This"), for log lines;
        /// withScene puts the scene name in front.</summary>
        public static string GetPath(this Transform transform, bool withScene)
        {
            string path = transform.name;
            for (Transform t = transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return withScene ? transform.gameObject.scene.name + ":" + path : path;
        }
    }
}
