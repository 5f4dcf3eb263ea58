// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners
// (AddListener / Invoke, listeners called in the order added), and persistent
// (serialized) listeners: a target object and a method name, called after the runtime ones; Instantiate copies them
// with the target remapped to the clone, as a prefab's inspector-wired events are. UnityEditor.Events.UnityEventTools
// adds them (the editor API).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Calls each persistent listener's method: with the argument when it takes one, else without.</summary>
        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(call.m_Target)) continue;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var type = call.m_Target.GetType();
                MethodInfo m = null;
                foreach (var cand in type.GetMethods(flags))
                    if (cand.Name == call.m_MethodName && cand.GetParameters().Length == args.Length) { m = cand; break; }
                if (m != null) { m.Invoke(call.m_Target, args); continue; }
                m = type.GetMethod(call.m_MethodName, flags, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(call.m_Target, null);
            }
        }
    }

    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray()) call();
            InvokePersistent(new object[0]);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray()) call(arg0);
            InvokePersistent(new object[] { arg0 });
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>Stand-in for the editor's event tools: wires a persistent (serialized) listener, as the inspector does.</summary>
    public static class UnityEventTools
    {
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name });
        }
    }
}
