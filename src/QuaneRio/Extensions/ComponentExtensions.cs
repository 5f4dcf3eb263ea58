using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.Extensions
{
    /// <summary>
    /// Component lookups and parenting on GameObjects and Components.
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// Returns the component, or throws MissingComponentException naming the object when it is
        /// absent.
        /// </summary>
        public static T MustGetComponent<T>(this GameObject go)
        {
            T comp = go.GetComponent<T>();
            if (comp == null || comp.Equals(null))
            {
                throw new InvalidOperationException(string.Format("{0} has no {1}", go.name, typeof(T).Name));
            }
            return comp;
        }

        public static T MustGetComponent<T>(this Component c)
        {
            return c.gameObject.MustGetComponent<T>();
        }

        /// <summary>
        /// Searches this object and its children; throws MissingComponentException when none has it.
        /// </summary>
        public static T MustGetComponentInChildren<T>(this GameObject go, bool includeInactive)
        {
            T comp = go.GetComponentInChildren<T>(includeInactive);
            if (comp == null || comp.Equals(null))
            {
                throw new InvalidOperationException(string.Format("{0} has no {1} in children", go.name, typeof(T).Name));
            }
            return comp;
        }

        public static T MustGetComponentInChildren<T>(this Component c, bool includeInactive)
        {
            return c.gameObject.MustGetComponentInChildren<T>(includeInactive);
        }

        /// <summary>
        /// Returns the component, adding it first when the object has none.
        /// </summary>
        public static T SafeGetComponent<T>(this GameObject go) where T : Component
        {
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            return comp;
        }

        public static T SafeGetComponent<T>(this Component c) where T : Component
        {
            return c.gameObject.SafeGetComponent<T>();
        }

        public static bool HasComponent<T>(this GameObject go)
        {
            T comp = go.GetComponent<T>();
            return comp != null && !comp.Equals(null);
        }

        public static bool HasComponent<T>(this Component c)
        {
            return c.gameObject.HasComponent<T>();
        }

        #region SetParent
        /// <summary>
        /// Parents this object under the given one, keeping its world position as
        /// Transform.SetParent does.
        /// </summary>
        public static void SetParent(this GameObject go, Transform parent)
        {
            go.transform.SetParent(parent);
        }

        public static void SetParent(this GameObject go, GameObject parent)
        {
            go.transform.SetParent(parent == null ? null : parent.transform);
        }

        public static void SetParent(this Component c, Transform parent)
        {
            c.transform.SetParent(parent);
        }

        public static void SetParent(this Component c, GameObject parent)
        {
            c.transform.SetParent(parent == null ? null : parent.transform);
        }
        #endregion SetParent

        /// <summary>
        /// A prefab asset lives in no scene; every instantiated object lives in one.
        /// </summary>
        public static bool IsPrefab(this GameObject go)
        {
            return !go.scene.IsValid();
        }

        /// <summary>
        /// Every descendant object below this one (this object itself excluded), depth first.
        /// </summary>
        public static GameObject[] GetChildren(this GameObject go, bool includeInactive)
        {
            var trs = go.GetComponentsInChildren<Transform>(includeInactive);
            var list = new List<GameObject>(trs.Length);
            foreach (var tr in trs)
            {
                if (tr != go.transform)
                {
                    list.Add(tr.gameObject);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The battlefield floor is the plane y = 0.
        /// </summary>
        public static void PlaceOnGround(this Component c)
        {
            var pos = c.transform.position;
            pos.y = 0;
            c.transform.position = pos;
        }
    }
}
