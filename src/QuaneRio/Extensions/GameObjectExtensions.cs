using UnityEngine;

namespace Assets.QuaneRio.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The first object named <paramref name="name"/> below this one (depth first), or null.
        /// </summary>
        public static GameObject FindDeep(this GameObject root, string name, bool logIfNotFound = true)
        {
            return root.transform.FindDeep(name, logIfNotFound);
        }

        /// <summary>
        /// The object's transform, or null for a missing object.
        /// </summary>
        public static Transform SafeGetTransform(GameObject go)
        {
            return go == null ? null : go.transform;
        }
    }
}
