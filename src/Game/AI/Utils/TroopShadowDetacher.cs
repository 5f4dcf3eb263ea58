/*
 * Temporarily unparents an actor's TroopShadow child so it can be positioned on its own, then
 * reattaches it at zero local offset. Detach has to run first: SetShadowPosition needs the shadow
 * that Detach found. Attach resets both fields whether or not a shadow was found.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Effects;
using UnityEngine;

namespace Assets.Game.AI.Utils
{
    class TroopShadowDetacher
    {
        TroopShadow shadow;
        Transform origShadowParent;

        public void Attach()
        {
            if (origShadowParent != null)
            {
                // Restores the original parent and snaps the shadow back to that parent's origin.
                shadow.SetParent(origShadowParent);
                shadow.transform.localPosition = Vector3.zero;
            }
            shadow = null;
            origShadowParent = null;
        }

        public void Detach(Actor owner)
        {
            shadow = owner.GetComponentInChildren<TroopShadow>();
            if (shadow != null)
            {
                origShadowParent = shadow.transform.parent;
                // Once unparented, the shadow's localPosition is a world position, which
                // SetShadowPosition then sets directly.
                shadow.transform.SetParent(null);
            }
            else
            {
                origShadowParent = null;
            }
        }

        public void SetShadowPosition(Vector3 pos)
        {
            shadow.transform.localPosition = pos;
        }
    }
}
