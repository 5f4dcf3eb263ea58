// Stand-in for the Unity engine (UnityEngine): Debug and Application. Logs go to Console.Out; a failed Debug.Assert
// logs and goes on, as Unity does. Debug.isDebugBuild is settable: false (a release build) unless a run sets it.
// Application reports a player build (not the editor) and keeps the quit request, which the player loop carries out
// after that frame.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Settable (not in Unity) so a run can be a development build; false (a release build) by default.</summary>
        public static bool isDebugBuild { get; set; }

        static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message ?? "Null")); }

        static string Format(string format, object[] args)
        {
            if (format == null) return "Null";
            if (args == null || args.Length == 0) return format;
            try { return string.Format(format, args); }
            catch (FormatException) { return format + " " + string.Join(", ", args.Select(a => a ?? "Null")); }
        }

        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", Format(format, args)); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("[Warning] ", Format(format, args)); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("[Error] ", Format(format, args)); }

        public static void LogException(Exception exception)
        {
            EngineHost.LoggedExceptions.Add(exception);
            Write("[Exception] ", exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition) Write("[Assert] ", "Assertion failed");
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition) Write("[Assert] ", message);
        }

        // Unity's Assert takes no format arguments; the game passes them, so they are formatted in.
        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition) Write("[Assert] ", Format(format, args));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public enum ThreadPriority { BelowNormal = 1, Normal = 2 }

    public static class Application
    {
        internal static bool s_quit;

        public static bool isEditor => false;
        public static bool isPlaying => true;

        /// <summary>Settable (not in Unity) so tests can run as a mobile or desktop player.</summary>
        public static bool isMobilePlatform { get; set; }

        /// <summary>Settable (not in Unity) so tests can choose the player's language.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                var path = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "game-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { s_quit = true; }
    }
}
