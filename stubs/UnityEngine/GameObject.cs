// Stand-in for the Unity engine (UnityEngine): GameObject. Holds its components (the Transform first), the active flag and
// the scene it belongs to; activation and deactivation send Awake/OnEnable/OnDisable down the hierarchy as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal SceneManager.SceneData m_scene;   // meaningful on roots; null for prefab assets
        internal bool m_isAssetRoot;
        bool m_activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_isAssetRoot = asset;
            m_scene = asset ? null : SceneManager.ActiveSceneData;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            s_all.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws a UnityException when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity logs an error and keeps the old layer for values
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;

        internal bool IsAsset => m_transform.root.gameObject.m_isAssetRoot;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                var p = m_transform.m_parent;
                return p == null ? !m_isAssetRoot : p.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => new Scene(m_transform.root.gameObject.m_scene);

        internal void SetActiveSilently(bool value) { m_activeSelf = value; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) PlayerLoop.HierarchyActivationChanged(this, after);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (m_destroyed) return null;
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                // A RectTransform replaces the plain Transform, keeping its place in the hierarchy.
                t.TakeOver(m_transform);
                m_components[0] = t;
                m_transform = t;
                t.m_gameObject = this;
                return t;
            }
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) PlayerLoop.ComponentActivated(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in SelfAndSearchedChildren(includeInactive))
            {
                var c = go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndSearchedChildren(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // The Get...InChildren search: the object the call is made on is always searched (active or not), its children
        // as SelfAndDescendants walks them.
        IEnumerable<GameObject> SelfAndSearchedChildren(bool includeInactive)
        {
            if (m_destroyed) yield break;
            yield return this;
            foreach (var child in m_transform.m_children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return go;
        }

        // Pre-order walk of this object and its children; inactive branches are skipped unless includeInactive.
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (m_destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            yield return this;
            foreach (var child in m_transform.m_children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return go;
        }

        // ---- find ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws a
            // UnityException.
            return s_all.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, while Unity throws a
            // UnityException.
            return s_all.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        // ---- destruction ----

        internal void DestroyHierarchy()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) PlayerLoop.HierarchyActivationChanged(this, false);
            var all = SelfAndDescendants(true).ToList();
            foreach (var go in all)
                foreach (var c in go.m_components.ToArray())
                    PlayerLoop.ComponentDestroyed(c);
            m_transform.DetachFromParent();
            foreach (var go in all)
            {
                foreach (var c in go.m_components) c.m_destroyed = true;
                go.m_destroyed = true;
                s_all.Remove(go);
            }
        }
    }
}
