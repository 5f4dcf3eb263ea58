/*
 * Sets the flag on every Canvas component of this GameObject, leaving child objects' canvases
 * alone.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class CanvasEnableFlagSetter : AbstractEnableFlagSetter
    {
        protected override void SetFlag(bool flag)
        {
            var canvases = GetComponents<Canvas>();
            foreach (var c in canvases)
            {
                c.enabled = flag;
            }
        }
    }
}
