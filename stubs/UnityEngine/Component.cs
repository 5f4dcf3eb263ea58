// Stand-in for the Unity engine (UnityEngine): Component and Behaviour. A component lives on one GameObject; the
// GetComponent family forwards to it. Behaviour.enabled sends OnEnable/OnDisable while the object is active.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken, m_started, m_enabledSent;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        internal void DestroyComponent()
        {
            if (m_destroyed) return;
            PlayerLoop.ComponentDestroyed(this);
            m_gameObject.m_components.Remove(this);
            m_destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy) PlayerLoop.BehaviourEnabledChanged(this);
            }
        }
    }
}
