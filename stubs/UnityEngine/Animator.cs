// Stand-in for the Unity engine (UnityEngine): Animator, Animation and their assets. No clip data is shipped, so a state
// lasts 1 s (or its clip's length): normalizedTime advances with game time and waits on it end. The game's triggers lead
// to the state of the same name ("Appear" -> state "Appear"), so SetTrigger enters that state at once.
// Not Unity API (stand-ins for what a controller asset holds): AddStateBehaviour attaches a StateMachineBehaviour to a
// state, AddAnimationEvent sends a message to the object's scripts when a state passes a normalized time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Avatar : Object { }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length;

        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
        public int fullPathHash => Animator.StringToHash("Base Layer." + m_Name);
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        internal class StateHook
        {
            public string state;               // null: every state
            public StateMachineBehaviour behaviour;
            public float normalizedTime;
            public string function;
        }

        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        [SerializeField] string m_State = "Default";
        [SerializeField] List<StateHook> m_Hooks = new List<StateHook>();
        [NonSerialized] double m_Time;
        [NonSerialized] bool m_Entered;
        [NonSerialized] Dictionary<StateMachineBehaviour, StateMachineBehaviour> m_Instances = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
        [NonSerialized] readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public Avatar avatar { get; set; }
        /// <summary>
        /// A new Animator here already holds a controller named Default with one 1 s clip, while
        /// Unity leaves runtimeAnimatorController null until one is assigned.
        /// </summary>
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } =
            new RuntimeAnimatorController { name = "Default", animationClips = new[] { new AnimationClip { name = "Default" } } };

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            int hash = (int)~crc;
            lock (s_names) s_names[hash] = name;
            return hash;
        }

        float StateLength
        {
            get
            {
                var clip = runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && (c.name == m_State || c.name.EndsWith("@" + m_State)));
                return clip != null && clip.length > 0f ? clip.length : 1f;
            }
        }

        AnimatorStateInfo Info => new AnimatorStateInfo { m_Name = m_State, m_Length = StateLength, m_NormalizedTime = (float)(m_Time / StateLength) };

        /// <summary>
        /// The layer index is ignored and every state counts as in Base Layer, so any layer reports
        /// the one current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info; }
        /// <summary>
        /// This is always false because nothing blends in this stub, unlike Unity, which reports
        /// true while a transition or cross-fade runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>
        /// Unity keeps a trigger set until a transition consumes it, but here the trigger is
        /// cleared in the same call, so ResetTrigger afterwards has nothing left to clear.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; EnterState(name, 0f); m_Params.Remove(name); }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        /// <summary>
        /// Parameters are only stored and start no transition, while Unity's controller evaluates
        /// them in transition conditions.
        /// </summary>
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            EnterState(stateName, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string name;
            lock (s_names) if (!s_names.TryGetValue(stateNameHash, out name)) name = m_State;
            if (name.StartsWith("Base Layer.")) name = name.Substring("Base Layer.".Length);
            EnterState(name, normalizedTime);
        }

        /// <summary>
        /// This switches at once with no blend and ignores transitionDuration, while Unity fades
        /// between the two states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { EnterState(stateName, float.NegativeInfinity); }

        /// <summary>Not Unity API: attaches a behaviour to a state (null: every state), as a controller asset does.
        /// Each Animator (and each clone of it) gets its own instance of the behaviour.</summary>
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            m_Hooks.Add(new StateHook { state = stateName, behaviour = behaviour });
        }

        /// <summary>Not Unity API: an animation event; when the state passes normalizedTime, the function is sent to
        /// the MonoBehaviours of this object (as Unity sends a clip's events).</summary>
        public void AddAnimationEvent(string stateName, float normalizedTime, string functionName)
        {
            m_Hooks.Add(new StateHook { state = stateName, normalizedTime = normalizedTime, function = functionName });
        }

        void EnterState(string name, float normalizedTime)
        {
            bool same = name == m_State;
            if (!same)
            {
                if (m_Entered) CallBehaviours((b, i) => b.OnStateExit(this, i, 0));
                m_State = name;
                m_Entered = false;
            }
            if (!same || !float.IsNegativeInfinity(normalizedTime))
                m_Time = float.IsNegativeInfinity(normalizedTime) ? 0.0 : normalizedTime * StateLength;
            if (gameObject != null && gameObject.activeInHierarchy && enabled) EnsureEntered();
        }

        void EnsureEntered()
        {
            if (m_Entered) return;
            m_Entered = true;
            CallBehaviours((b, i) => b.OnStateEnter(this, i, 0));
        }

        void CallBehaviours(Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            var info = Info;
            foreach (var h in m_Hooks.ToArray())
            {
                if (h.behaviour == null || (h.state != null && h.state != m_State)) continue;
                if (!m_Instances.TryGetValue(h.behaviour, out var inst))
                    m_Instances[h.behaviour] = inst = Instantiate(h.behaviour);
                try { call(inst, info); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        internal void Advance(float dt)
        {
            EnsureEntered();
            double before = m_Time / StateLength;
            m_Time += dt * speed;
            double after = m_Time / StateLength;
            string state = m_State;
            foreach (var h in m_Hooks.ToArray())
            {
                if (h.function == null || h.state != state) continue;
                if (Math.Floor(after - h.normalizedTime) > Math.Floor(before - h.normalizedTime) || (before == 0 && h.normalizedTime == 0))
                    foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
                        PlayerLoop.Send(mb, h.function);
            }
            if (state == m_State)
            {
                CallBehaviours((b, i) => b.OnStateUpdate(this, i, 0));
                CallBehaviours((b, i) => b.OnStateMove(this, i, 0));
            }
        }
    }

    public class Animation : Behaviour
    {
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [NonSerialized] string m_Playing;
        [NonSerialized] double m_Time;

        [SerializeField] AnimationClip m_Animation;
        [SerializeField] bool m_PlayAutomatically = true;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }

        // As in Unity: the default clip starts each time the component is enabled in an active object.
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

        public bool isPlaying => m_Playing != null && m_Time < ClipLength(m_Playing);

        public bool Play() { return Play(clip != null ? clip.name : "Default"); }

        /// <summary>
        /// This returns true even for a name that matches no clip, while Unity's Animation.Play
        /// returns false when it cannot play the named animation.
        /// </summary>
        public bool Play(string animation)
        {
            m_Playing = animation;
            m_Time = 0;
            return true;
        }

        public void Stop() { m_Playing = null; }

        public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }

        public AnimationClip GetClip(string name) { return m_Clips.FirstOrDefault(c => c != null && c.name == name); }

        float ClipLength(string name)
        {
            var c = GetClip(name) ?? (clip != null && clip.name == name ? clip : null);
            return c != null && c.length > 0f ? c.length : 1f;
        }

        internal void Advance(float dt) { if (m_Playing != null) m_Time += dt; }
    }
}
