/*
 * Enables or disables every Collider on this GameObject itself; colliders on child objects are not
 * changed.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class ColliderEnableFlagSetter : AbstractEnableFlagSetter
    {
        protected override void SetFlag(bool flag)
        {
            var cols = GetComponents<Collider>();
            foreach (var c in cols)
            {
                c.enabled = flag;
            }
        }
    }
}
