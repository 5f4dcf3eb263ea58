// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object. A destroyed object compares equal
// to null and is false as a bool (Unity's null semantics); Instantiate deep-clones, Destroy is deferred to the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_instanceId = ++s_nextId;
        string m_name = "";
        [NonSerialized] internal bool m_destroyed;

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name; }
            set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.name = value; else m_name = value ?? ""; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return m_instanceId; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneGameObject(go);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.CloneGameObject(c.gameObject, map);
                return map[c];
            }
            return Cloner.CloneAsset(original);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            PlayerLoop.s_pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component c) c.DestroyComponent();
            else
            {
                if (obj is ScriptableObject so) so.SendDestroy();
                obj.m_destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // This stub moves the whole root of a child object; Unity accepts only a root object
            // (or a component on one) and logs a warning otherwise.
            var root = go.transform.root.gameObject;
            root.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.s_all.ToArray())
            {
                if (IsNull(go) || go.IsAsset || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) result.Add(c);
            }
            if (type.IsAssignableFrom(typeof(ScriptableObject)) || typeof(ScriptableObject).IsAssignableFrom(type))
                foreach (var so in ScriptableObject.s_all)
                    if (!so.m_destroyed && type.IsInstanceOfType(so)) result.Add(so);
            return result.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
    }
}
