// Stand-in for the Unity engine (UnityEngine): the player loop (lifecycle messages, coroutines, Invoke, physics step,
// deferred destruction, and after the frame that calls Application.Quit: OnApplicationQuit, then every object
// destroyed), Time, and EngineHost, the non-Unity driver that host/ and the tests use to run frames and to send the app
// to the background and back (OnApplicationFocus/OnApplicationPause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_realtime, s_fixedTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixedStep;
        static float s_timeScale = 1f;

        public static float time => (float)(s_inFixedStep ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : s_deltaTime;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_realtime = s_fixedTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixedStep = false;
            s_timeScale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
        }
    }

    /// <summary>
    /// Not Unity API: the driver standing in for the engine's main loop. Each frame advances by FrameDelta seconds of
    /// unscaled time (deterministic), scaled by Time.timeScale for game time.
    /// </summary>
    public static class EngineHost
    {
        public static float FrameDelta = 1f / 60f;

        /// <summary>Name of the scene that exists from the start (the launcher's scene).</summary>
        public static string InitialSceneName = "Launcher";

        /// <summary>Optional builders for scenes: when a scene of that name is loaded, its builder populates it
        /// (while it is the active scene) instead of the "unknown scene" message.</summary>
        public static readonly Dictionary<string, Action<Scene>> SceneBuilders = new Dictionary<string, Action<Scene>>();

        /// <summary>Exceptions the engine caught and logged (from messages, coroutines, invokes), oldest first.</summary>
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        /// <summary>Keyboard keys held down, read by Input.GetKey/GetKeyDown/GetKeyUp (none unless a test adds them).</summary>
        public static readonly PressedSet<KeyCode> PressedKeys = new PressedSet<KeyCode>();

        /// <summary>Named buttons held down, read by Input.GetButton/GetButtonDown/GetButtonUp (none unless a test adds them).</summary>
        public static readonly PressedSet<string> PressedButtons = new PressedSet<string>();

        public static void Frame() { PlayerLoop.RunFrame(); }

        /// <summary>Runs frames until the app has quit (the frame that calls Application.Quit() ends it) or maxFrames ran;
        /// returns the number of frames run.</summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (n < maxFrames && !PlayerLoop.s_quitDone) { Frame(); n++; }
            return n;
        }

        /// <summary>The OS sends the app to the background (true) or brings it back (false): the active behaviours get
        /// OnApplicationFocus(false) then OnApplicationPause(true), or OnApplicationPause(false) then
        /// OnApplicationFocus(true).</summary>
        public static void SetApplicationPaused(bool paused)
        {
            if (paused) PlayerLoop.SendToActive("OnApplicationFocus", false);
            PlayerLoop.SendToActive("OnApplicationPause", paused);
            if (!paused) PlayerLoop.SendToActive("OnApplicationFocus", true);
        }

        /// <summary>Runs frames for that many seconds of unscaled time (at least one frame); returns the frames run.</summary>
        public static int Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameDelta - 1e-4));
            for (int i = 0; i < frames; i++) Frame();
            return frames;
        }

        /// <summary>Runs frames until the condition holds or maxFrames ran; returns whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Frame();
            return condition();
        }

        /// <summary>Creates a prefab asset: an object outside every scene that never receives messages (as a prefab
        /// asset in Unity); Instantiate clones it into the active scene.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        /// <summary>Makes Resources.Load(path) return this asset (a prefab built in code stands in for an unshipped
        /// one) until Reset.</summary>
        public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

        /// <summary>Destroys every object, forgets scenes (a fresh initial scene is created), resets Time, Resources'
        /// cache, the quit flag, the settable Application values and Debug.isDebugBuild (a release build). The engine
        /// state is static: tests that run frames must not run in parallel.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.s_all.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null) Object.DestroyImmediate(go);
            GameObject.s_all.Clear();
            foreach (var so in ScriptableObject.s_all) so.m_destroyed = true;
            ScriptableObject.s_all.Clear();
            PlayerLoop.Clear();
            Time.Reset();
            Application.s_quit = false;
            Application.isMobilePlatform = false;
            Debug.isDebugBuild = false;
            Application.systemLanguage = SystemLanguage.English;
            Resources.ClearCache();
            SceneManager.Reset();
            LoggedExceptions.Clear();
            PressedKeys.Clear();
            PressedButtons.Clear();
        }
    }

    internal static class PlayerLoop
    {
        internal struct InvokeEntry { public MonoBehaviour target; public string method; public double due; }

        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> s_engineComponents = new List<Component>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static bool s_quitDone;

        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            s_behaviours.Clear(); s_engineComponents.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_pendingDestroy.Clear();
            s_quitDone = false;
        }

        // ---- messages ----

        // A message takes no argument, or (arg) one of that type.
        internal static MethodInfo FindMessage(Type type, string name, Type arg = null)
        {
            if (s_messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
            return s_messages[(type, name)] = m;
        }

        internal static void Send(Object target, string name, object arg = null)
        {
            var m = FindMessage(target.GetType(), name, arg?.GetType());
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, arg == null ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb && !mb.m_destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        // ---- lifecycle ----

        // The component's object became active in the hierarchy (or the component was added to an active object).
        internal static void ComponentActivated(Component c)
        {
            if (c.m_destroyed) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                if (c is MonoBehaviour mb) { s_behaviours.Add(mb); Send(c, "Awake"); }
                else if (c is Rigidbody || c is Animator || c is Animation) s_engineComponents.Add(c);
            }
            if (c.m_destroyed || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b && b.m_Enabled && !c.m_enabledSent)
            {
                c.m_enabledSent = true;
                if (c is MonoBehaviour) Send(c, "OnEnable");
                else if (c is Animation a && a.playAutomatically && a.clip != null) a.Play();
            }
        }

        internal static void ComponentDeactivated(Component c)
        {
            if (c.m_enabledSent)
            {
                c.m_enabledSent = false;
                if (c is MonoBehaviour) Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (var g in go.SelfAndDescendants(false).ToList())
                    foreach (var c in g.m_components.ToArray())
                        if (g.activeInHierarchy) ComponentActivated(c);
            }
            else
            {
                foreach (var g in go.SelfAndDescendants(true).ToList())
                    foreach (var c in g.m_components.ToArray())
                        ComponentDeactivated(c);
            }
        }

        internal static void BehaviourEnabledChanged(Behaviour b)
        {
            if (b.m_Enabled) ComponentActivated(b);
            else if (b.m_enabledSent)
            {
                b.m_enabledSent = false;
                if (b is MonoBehaviour) Send(b, "OnDisable");
            }
        }

        internal static void ComponentDestroyed(Component c)
        {
            if (c.m_destroyed) return;
            ComponentDeactivated(c);
            if (c is MonoBehaviour mb)
            {
                s_invokes.RemoveAll(e => e.target == (object)mb);
                if (mb.m_awoken) Send(mb, "OnDestroy");
            }
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            float dt = EngineHost.FrameDelta;
            Time.frameCount++;
            Time.s_unscaledDeltaTime = dt;
            Time.s_unscaledTime += dt;
            Time.s_realtime += dt;
            Time.s_deltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            Time.s_time += Time.s_deltaTime;

            SceneManager.StepLoads();
            RunStarts();

            // Fixed steps catch up with scaled game time, as Unity's physics loop does.
            float fdt = Time.fixedDeltaTime;
            while (fdt > 0f && Time.s_fixedTime + fdt <= Time.s_time + 1e-6)
            {
                Time.s_fixedTime += fdt;
                Time.s_inFixedStep = true;
                try
                {
                    ForEachStarted("FixedUpdate");
                    foreach (var c in s_engineComponents.ToArray())
                        if (c is Rigidbody rb && !rb.m_destroyed && rb.gameObject.activeInHierarchy) rb.PhysicsStep(fdt);
                    foreach (var co in s_coroutines.ToArray()) co.PollFixed();
                }
                finally { Time.s_inFixedStep = false; }
            }

            RunStarts();
            ForEachStarted("Update");

            foreach (var inv in s_invokes.Where(e => Time.s_time >= e.due - 1e-6).ToList())
            {
                s_invokes.Remove(inv);
                if (!Object.IsNull(inv.target)) Send(inv.target, inv.method);
            }

            foreach (var co in s_coroutines.ToArray()) co.Poll(false);

            foreach (var c in s_engineComponents.ToArray())
            {
                if (c.m_destroyed || (c is Behaviour b && !b.m_Enabled) || !c.gameObject.activeInHierarchy) continue;
                if (c is Animator an) an.Advance(Time.deltaTime);
                else if (c is Animation a) a.Advance(Time.deltaTime);
            }

            ForEachStarted("LateUpdate");
            foreach (var co in s_coroutines.ToArray()) co.Poll(true);

            ProcessDestroys();
            if (Application.s_quit && !s_quitDone) Quit();
            s_coroutines.RemoveAll(co => co.m_done);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_engineComponents.RemoveAll(c => c.m_destroyed);
        }

        // After the frame that asked to quit: OnApplicationQuit, then every scene object is destroyed (OnDisable, OnDestroy).
        static void Quit()
        {
            s_quitDone = true;
            SendToActive("OnApplicationQuit");
            foreach (var go in GameObject.s_all.ToArray())
                if (!go.m_destroyed && !go.IsAsset && go.transform.m_parent == null) Object.DestroyImmediate(go);
        }

        internal static void SendToActive(string message, object arg = null)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy) Send(mb, message, arg);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (mb.m_started || mb.m_destroyed || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) return;
            }
        }

        static void ForEachStarted(string message)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy
                    && FindMessage(mb.GetType(), message) != null)
                    Send(mb, message);
        }

        internal static void ProcessDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                var list = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (var o in list) Object.DestroyImmediate(o);
            }
        }
    }
}
