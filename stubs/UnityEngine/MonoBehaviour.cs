// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, ScriptableObject, coroutines and the yield instructions.
// Messages (Awake, Start, Update, ...) are found by reflection and sent by the player loop (PlayerLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || m_destroyed) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            PlayerLoop.s_coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (var co in m_coroutines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.s_invokes.Add(new PlayerLoop.InvokeEntry { target = this, method = methodName, due = Time.s_time + time });
        }

        public void CancelInvoke() { PlayerLoop.s_invokes.RemoveAll(e => e.target == (object)this); }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_all = new List<ScriptableObject>();

        public ScriptableObject() { s_all.Add(this); }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateUnawakened(type);
            so.SendCreate();
            return so;
        }

        internal static ScriptableObject CreateUnawakened(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }

        internal void SendCreate()
        {
            PlayerLoop.Send(this, "Awake");
            PlayerLoop.Send(this, "OnEnable");
        }

        internal void SendDestroy()
        {
            PlayerLoop.Send(this, "OnDisable");
            PlayerLoop.Send(this, "OnDestroy");
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.s_realtime + time; }
        public override bool keepWaiting => Time.s_realtime < m_until - 1e-6;
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits on.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, Routine, Custom, Async, Fixed }

        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal double m_until;
        internal int m_frame;
        internal object m_waitOn;
        readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        internal void Step()
        {
            m_wait = Wait.None;
            while (!m_done)
            {
                if (m_stack.Count == 0) { Finish(); return; }
                bool moved;
                try { moved = m_stack.Peek().MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                if (m_done) return;
                if (!moved) { m_stack.Pop(); continue; }
                if (SetWait(m_stack.Peek().Current)) return;
            }
        }

        // Returns true when the coroutine must wait; false to go on at once.
        bool SetWait(object y)
        {
            m_frame = Time.frameCount;
            m_waitOn = y;
            switch (y)
            {
                case null: m_wait = Wait.Frame; return true;
                case WaitForSeconds w: m_wait = Wait.Seconds; m_until = Time.s_time + w.m_Seconds; return true;
                case WaitForEndOfFrame _: m_wait = Wait.EndOfFrame; return true;
                case WaitForFixedUpdate _: m_wait = Wait.Fixed; return true;
                case Coroutine c:
                    if (c.m_done) return false;
                    m_wait = Wait.Routine; c.m_waiters.Add(this); return true;
                case AsyncOperation a:
                    if (a.isDone) return false;
                    m_wait = Wait.Async; return true;
                case CustomYieldInstruction ci:
                    if (!KeepWaiting(ci)) return false;
                    m_wait = Wait.Custom; return true;
                case IEnumerator e: m_stack.Push(e); return false;
                default: m_wait = Wait.Frame; return true;
            }
        }

        bool KeepWaiting(CustomYieldInstruction ci)
        {
            try { return ci.keepWaiting; }
            catch (Exception ex) { Debug.LogException(ex); Finish(); return true; }
        }

        // Called by the player loop once per frame (after Update) and at the end of the frame.
        internal void Poll(bool endOfFrame)
        {
            if (m_done) return;
            if (Object.IsNull(m_owner) || !m_owner.gameObject.activeInHierarchy) { Stop(); return; }
            bool resume;
            if (endOfFrame) resume = m_wait == Wait.EndOfFrame;
            else if (Time.frameCount <= m_frame) resume = false;
            else switch (m_wait)
            {
                case Wait.Frame: resume = true; break;
                case Wait.Seconds: resume = Time.s_time >= m_until - 1e-6; break;
                case Wait.Async: resume = ((AsyncOperation)m_waitOn).isDone; break;
                case Wait.Custom: resume = !KeepWaiting((CustomYieldInstruction)m_waitOn); break;
                default: resume = false; break;
            }
            if (resume && !m_done) Step();
        }

        internal void PollFixed()
        {
            if (!m_done && m_wait == Wait.Fixed) Step();
        }

        internal void Stop() { Finish(); }

        void Finish()
        {
            if (m_done) return;
            m_done = true;
            m_stack.Clear();
            m_owner.m_coroutines.Remove(this);
            foreach (var w in m_waiters.ToArray())
                if (!w.m_done && w.m_wait == Wait.Routine && w.m_waitOn == this && !Object.IsNull(w.m_owner) && w.m_owner.gameObject.activeInHierarchy)
                    w.Step();
            m_waiters.Clear();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        bool m_allow = true;

        public bool isDone => m_done;
        public float progress => m_progress;

        /// <summary>
        /// Stored only: it never holds back isDone or progress, unlike Unity, where false keeps a
        /// scene load at progress 0.9 with isDone false until it is set back to true.
        /// </summary>
        public bool allowSceneActivation
        {
            get { return m_allow; }
            set { m_allow = value; }
        }

        internal static AsyncOperation Completed() { return new AsyncOperation { m_done = true, m_progress = 1f }; }
    }
}
