using UnityEngine;

namespace Assets.QuaneRio.Extensions
{
    /// <summary>
    /// Hierarchy lookups and clean-up on Transforms.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// The topmost ancestor, or this transform when it has no parent.
        /// </summary>
        public static Transform GetRoot(this Transform tr)
        {
            var cur = tr;
            while (cur.parent != null)
            {
                cur = cur.parent;
            }
            return cur;
        }

        /// <summary>
        /// The first object named <paramref name="name"/> below this transform (depth first), or
        /// null, logging a warning when <paramref name="logIfNotFound"/> is set.
        /// </summary>
        public static GameObject FindDeep(this Transform root, string name, bool logIfNotFound = true)
        {
            var found = root.FindDeepChild(name);
            if (found == null)
            {
                if (logIfNotFound)
                {
                    Debug.LogWarningFormat("cannot find {0} under {1}", name, root.name);
                }
                return null;
            }
            return found.gameObject;
        }

        /// <summary>
        /// The component T on the first descendant named <paramref name="name"/>, or null when no
        /// such child carries one.
        /// </summary>
        public static T GetChildComponent<T>(this Transform tr, string name, bool includeInactive) where T : Component
        {
            foreach (var comp in tr.GetComponentsInChildren<T>(includeInactive))
            {
                if (comp.gameObject.name == name)
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys every child: deferred Destroy while playing, DestroyImmediate in the editor.
        /// </summary>
        public static void DestroyChildrenAnyway(this Transform tr)
        {
            for (int i = tr.childCount - 1; i >= 0; --i)
            {
                var child = tr.GetChild(i).gameObject;
                if (Application.isPlaying)
                {
                    Object.Destroy(child);
                }
                else
                {
                    Object.DestroyImmediate(child);
                }
            }
        }
    }
}
