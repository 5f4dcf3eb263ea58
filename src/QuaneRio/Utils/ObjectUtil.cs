/*
 * Static helpers for finding child transforms and components by name or by slash-separated path,
 * for filling tagged fields by reflection, and for merging renderer bounds. ConnectChildNameFields
 * is built on FindByPath: a field marked with ChildNameAttribute that is still null gets the
 * component of type attr.t found at path attr.v under the script's transform.
 */
using System;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class ObjectUtil
    {
        /// <summary>
        /// Walks one path segment per level with Transform.Find. If a segment is missing, an error
        /// is logged and the method returns null.
        /// </summary>
        public static T FindByPath<T>(T tr, string path) where T : Transform
        {
            string[] ss = path.Split('/');
            T t = tr;

            for (int i = 0; i < ss.Length; ++i)
            {
                string s = ss[i];
                t = t.Find(s) as T;

                if (t == null)
                {
                    // Builds the path up to and including the failing segment for the log. For
                    // example, "Panel/Button/Label" failing at index 1 reports "Panel/Button".
                    string[] sc = new string[i + 1];
                    Array.Copy(ss, sc, i + 1);
                    string s2 = string.Join("/", sc);

                    Debug.LogErrorFormat("Cannot find '{0}' from '{1}'.", s2, tr.name);
                    return null;
                }
            }

            return t;
        }

        /// <summary>
        /// Searches depth-first and tests each child before descending into it, so the first match
        /// in that order wins. The search covers only the descendants of tr, never tr itself, and
        /// returns null when nothing matches.
        /// </summary>
        public static T FindAllChildren<T>(T tr, string name) where T : Transform
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                Transform child = tr.GetChild(i);

                if (child.name == name)
                    return child as T;

                Transform t = FindAllChildren(child, name);

                if (t)
                    return t as T;
            }
            return null;
        }

        public static bool TryGetComponentFromChlidrenByName<T>(Transform tr, string s, T curr, out T output)  where T : Component
        {
            // An already assigned curr is returned as is, with no lookup.
            if (curr != null)
            {
                output = curr;
                return true;
            }

            Transform obj = tr.Find(s);

            if(obj == null)
            {
                output = null;
                return false;
            }

            // True only means the direct child s exists: output can still be null if that child
            // has no T.
            output = obj.GetComponent<T>();

            return true;
        }

        public static void ConnectChildNameFields(MonoBehaviour script)
        {
            Type t = script.GetType();
            System.Reflection.FieldInfo[] infolist = t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            foreach (var field in infolist)
            {
                object[] hits = field.GetCustomAttributes(typeof(ChildNameAttribute), false);

                if (hits.Length == 0)
                    continue;

                var attr = hits[0] as ChildNameAttribute;

                // Fields that already hold a value, for example one set in the inspector, are
                // never overwritten.
                if (field.GetValue(script) != null)
                    continue;

                Transform child = FindByPath(script.transform, attr.v);

                // FindByPath has already logged the miss, so the field just stays null.
                if (child == null)
                    continue;

                var component = child.GetComponent(attr.t);

                field.SetValue(script, component);
            }
        }

        /// <summary>
        /// Returns the world-space union of the bounds of every Renderer on obj and its children.
        /// Debug.Assert only logs, so with no renderers the read of boundsList[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Bounds GetBoundsFromRenderer(GameObject obj)
        {
            var renderers = obj.GetComponentsInChildren<Renderer>();

            Debug.Assert(renderers.Length > 0);

            var boundsList = new Bounds[renderers.Length];

            for (int i = 0; i < renderers.Length; ++i)
            {
                boundsList[i] = renderers[i].bounds;
            }

            // Starting from the first renderer's bounds, rather than a default Bounds, keeps the
            // world origin from being pulled into the result.
            Bounds someBounds = boundsList[0];

            for (int i = 1; i < boundsList.Length; ++i)
                someBounds.Encapsulate(boundsList[i]);

            return someBounds;
        }
    }
}
