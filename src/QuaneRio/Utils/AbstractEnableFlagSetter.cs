using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Turns something on this object on or off; subclasses say what (canvases, colliders, the
    /// object itself, renderers). Enable and Disable are meant for UnityEvent hooks.
    /// </summary>
    public abstract class AbstractEnableFlagSetter : MonoBehaviour
    {
        public void Enable()
        {
            SetFlag(true);
        }

        public void Disable()
        {
            SetFlag(false);
        }

        protected abstract void SetFlag(bool flag);
    }
}
