// Stand-in for the Vexe Framework (VFW, Vexe.Runtime.Types): BaseBehaviour, the MonoBehaviour base of
// the game's components, with its debug-logging helpers writing through UnityEngine.Debug.
using UnityEngine;

namespace Vexe.Runtime.Types
{
    public class BaseBehaviour : MonoBehaviour
    {
        /// <summary>Logs the message; extra arguments fill its {0}, {1}... placeholders.</summary>
        public void dLog(string msg, params object[] args)
        {
            Debug.Log(args == null || args.Length == 0 ? msg : string.Format(msg, args));
        }

        public void dLogFormat(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public void Log(string msg)
        {
            Debug.Log(msg);
        }
    }

    /// <summary>The ScriptableObject counterpart of BaseBehaviour.</summary>
    public class BaseScriptableObject : ScriptableObject
    {
    }
}
