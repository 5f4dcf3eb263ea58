/*
 * Implements SetFlag by enabling or disabling every Renderer on this GameObject itself; child
 * renderers are not touched.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class RendererEnableFlagSetter : AbstractEnableFlagSetter
    {
        protected override void SetFlag(bool flag)
        {
            var renders = GetComponents<Renderer>();

            foreach(var r in renders)
            {
                r.enabled = flag;
            }
        }
    }
}
